/*
 * Time-based countdown with an optional callback, driven by Time.time. start_t and end_t of 0 mean
 * unset, and the callback fires only when the owner calls Update.
 */
using System;
using UnityEngine;

public class WombatUITimer {

    public float start_t = 0f;
    public float end_t = 0f;
    public float query_t = 0f;

    private WombatUITimerCallback callback;

    public WombatUITimer() {

        this.Reset();

    }

    public float Set (float duration)
    {

        this.start_t = Time.time;
        this.end_t = this.start_t + duration;
        this.query_t = 0f;

        return this.start_t;
    }

    public float Set(float duration, WombatUITimerCallback fn) {

        this.callback = fn;
        return this.Set(duration);

    }

    /// <summary>
    /// Keeps the first schedule while end_t is set, even after expiry, until Reset.
    /// </summary>
    public float SetOnce(float duration)
    {
        if (this.end_t > 0f) {

            return this.start_t;

        } else {

            return this.Set(duration);
        }

    }

    public bool Active ()
    {

        // A timer set at Time.time 0 has start_t 0 and never reports active.
        return (this.start_t > 0 && Time.time < this.end_t) ? true : false;

    }

    /// <summary>
    /// Reports each increasing threshold once: Past(1) is true once after 1 s and then false, while
    /// Past(2) can still fire later. Thresholds smaller than one already reported stay false until
    /// the timer is set again.
    /// </summary>
    public bool Past (float t)
    {

        if (this.Active()) {

            float elap = Time.time - this.start_t;

            if (t > this.query_t && elap > t) {
                
                this.query_t = t;
           
                return true;
            }

        }

        return false;
    }

    public bool Ended ()
    {
        // Also true for a reset timer, since end_t is 0.
        return (Time.time >= this.end_t) ? true : false;
    }

    public bool Idle ()
    {
        return (this.start_t == 0 && this.end_t == 0) ? true : false;
    }

    public void Reset ()
    {
        this.start_t = 0f;
        this.end_t = 0f;
        this.query_t = 0f;
        this.callback = null;
    }

    public float Remaining()
    {

        if (this.Active()) {

            float remain = end_t - Time.time;
            return (remain > 0) ? remain : 0f;

        }

        return 0;
    }

    public float Progress()
    {

        if (this.Active()) {

            return Time.time - start_t;

        }

        return 0f;
    }

    public float ProgressPercentage()
    {

        // Example: a 3 s duration at 1.5 s elapsed gives 0.5; an unset timer divides 0 by 0.
        float total = end_t - start_t;

        return Progress() / total;
    }

    public void Update () {

        // Reset clears the callback before it fires, so it fires once unless it sets the timer again.
        if (this.Idle() == false && this.Ended() && this.callback != null) {

            WombatUITimerCallback fn = this.callback;
            this.Reset();
            fn();

        }
    }

}
