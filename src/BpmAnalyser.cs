/*
 * Estimates a tempo from the time between calls to Pulse and blends each new reading into a
 * running value. Reset seeds the clock and a starting value of 70 BPM.
 */
using UnityEngine;
using System;

    [System.Serializable]
    public class BpmAnalyser
    {
        private float lastTime;
        private float currentBpm;
        public BpmAnalyser()
        {
        }

        public void Reset()
        {
            lastTime = Time.time;
            currentBpm = 70;
        }

        public float Pulse()
        {
            var time = Time.time;
            var diff = time - lastTime;
            lastTime = time;

            // Gaps of 0.01 s or less leave the estimate unchanged, but lastTime has already moved
            // on.
            if (diff > 0.01f)
            {
                var bpmFrame = 60 / diff;
                // Each reading gets a weight of 0.25. For example, a 0.5 s gap reads as 120, so
                // starting from 70 the result is 30 + 52.5 = 82.5.
                currentBpm = bpmFrame * (0.25f) + currentBpm * 0.75f;
            }

            return currentBpm;
        }
    }//
