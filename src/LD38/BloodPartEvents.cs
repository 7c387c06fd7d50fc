/*
 * Event payloads sent through LormerexAPI.Events: the destruction of a blood part with its cause,
 * a score change that carries the human view, and two signals with no arguments for a player
 * attack and a main-hand change.
 */
using UnityEngine;

namespace LD38
{
    namespace Events
    {
        public class BloodPartDestroyed : Lormerex.IEvent
        {
            public BloodPart part;
            public DESTROY_CAUSE cause;

            public BloodPartDestroyed(BloodPart p, DESTROY_CAUSE c)
            {
                part = p;
                cause = c;
            }

        }
        public class BloodScoreChanged : Lormerex.IEvent
        {
            public HumanView humanView;

            public BloodScoreChanged(HumanView c)
            {
                humanView = c;
            }
        }
        public class BloodCellAttackPlayer : Lormerex.IEvent
        {
            public BloodCellAttackPlayer()
            {

            }
        }

        public class MainHandChanged : Lormerex.IEvent
        {
            public MainHandChanged()
            {

            }
        }

    }//Events
}//LD38
