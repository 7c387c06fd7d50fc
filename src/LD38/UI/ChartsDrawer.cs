/*
 * Keeps a rolling history of a pulse-shaped signal and plots it on a LineRenderer: Pulse starts a
 * swing, each update call advances the value and records it, and refreshRenderer draws the stored
 * history.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LD38.UI
{
    [System.Serializable]
    public class ChartsDrawer
    {
        private const int MAX_COUNT = 128;
        private float currentValue;
        private float goalValue;

        public Vector3 factor = Vector3.one;
        public List<float> values = new List<float>(MAX_COUNT);

        public ChartsDrawer()
        {
            // Pre-fills the history with zeros (currentValue starts at 0), so the chart spans its
            // full width before any update.
            for (int i = 0; i < MAX_COUNT; i++)
                values.Add(currentValue);
        }

        public void update(float dt)
        {
            // A pulse runs with goal 1, then goal -1 once the value passes 0.99, then goal 0 once
            // it passes -0.99; with goal 0 neither branch fires, so the value settles.
            if (goalValue != 0 && currentValue > 0.99f)
                goalValue = -1;
            else if (goalValue != 0 && currentValue < -0.99f)
                goalValue = 0;

            currentValue = Mathf.Lerp(currentValue, goalValue, dt * factor.z);

            values.Add(currentValue);

            // Adding to 128 entries makes 129, so the oldest is dropped and the count stays at
            // 128.
            if (values.Count >= MAX_COUNT)
                values.RemoveAt(0);
        }

        public void Pulse()
        {
            goalValue = 1;
        }

        public void refreshRenderer(LineRenderer lines)
        {
            lines.positionCount = values.Count;

            for (int i = 0; i < values.Count; i++)
            {
                lines.SetPosition(i, new Vector3(i * factor.x, values[i] * factor.y, 0));
            }
        }
    }
}
