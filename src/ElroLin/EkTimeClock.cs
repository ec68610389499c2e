using System;
using UnityEngine;
using UnityEngine.Events;

namespace ElroLin
{
    /// <summary>
    /// A countdown, in game time, to a number of seconds or a date. StartDone runs on the clock's
    /// next frame after it is set; each whole second raises OnRecoveryTimeChanged and UpdateDone;
    /// at zero FinishDone runs once.
    /// </summary>
    public class EkTimeClock : MonoBehaviour
    {
        public delegate void FinishDelegate();

        public FinishDelegate StartDone;
        public FinishDelegate UpdateDone;
        public FinishDelegate FinishDone;
        public UnityEvent OnRecoveryTimeChanged = new UnityEvent();

        private float remaining;
        private bool running;

        void Update()
        {
            if (StartDone != null)
            {
                FinishDelegate start = StartDone;
                StartDone = null;
                start();
            }
            if (!running) return;
            int before = lastTime();
            remaining = Mathf.Max(0f, remaining - Time.deltaTime);
            if (lastTime() == before && remaining > 0f) return;
            OnRecoveryTimeChanged.Invoke();
            if (UpdateDone != null) UpdateDone();
            if (remaining <= 0f)
            {
                running = false;
                if (FinishDone != null)
                {
                    FinishDelegate finish = FinishDone;
                    FinishDone = null;
                    finish();
                }
            }
        }

        /// <summary>
        /// Counts down from the given number of seconds.
        /// </summary>
        public void GiveInifiniteSeconds2(string seconds)
        {
            float value;
            remaining = float.TryParse(seconds, out value) ? Mathf.Max(0f, value) : 0f;
            running = true;
        }

        /// <summary>
        /// Counts down to the date, given as DateTime ticks.
        /// </summary>
        public void GiveInifiniteDate(string ticks)
        {
            remaining = Mathf.Max(0f, (float)(new DateTime(long.Parse(ticks)) - DateTime.Now).TotalSeconds);
            running = true;
        }

        public void GiveInifiniteDate2(string ticks)
        {
            GiveInifiniteDate(ticks);
        }

        /// <summary>
        /// The whole seconds left.
        /// </summary>
        public int lastTime()
        {
            return Mathf.CeilToInt(remaining);
        }

        /// <summary>
        /// The time left as minutes:seconds.
        /// </summary>
        public string RemainingTimeString
        {
            get { int s = lastTime(); return (s / 60).ToString("00") + ":" + (s % 60).ToString("00"); }
        }

        /// <summary>
        /// The time left as hours:minutes:seconds.
        /// </summary>
        public string RemainingTimeString2
        {
            get { int s = lastTime(); return (s / 3600).ToString("00") + ":" + (s / 60 % 60).ToString("00") + ":" + (s % 60).ToString("00"); }
        }
    }
}
