/*
 * A PID controller whose integral and last error persist between calls; the error is setpoint
 * minus actual, and the output sums the weighted error, its time integral and its rate of change.
 */
using UnityEngine;

[System.Serializable]
public class PID {

    public float pFactor;
    public float iFactor;
    public float dFactor;

    private float integral;
    private float lastError;


    public PID(float pFactor, float iFactor, float dFactor)
    {
        this.pFactor = pFactor;
        this.iFactor = iFactor;
        this.dFactor = dFactor;
    }

    public float Update(float setpoint, float actual, float timeFrame)
    {
        float present = setpoint - actual;
        integral += present * timeFrame;
        // lastError starts at 0, so the first derivative is the whole error divided by timeFrame.
        float deriv = (present - lastError) / timeFrame;
        lastError = present;
        return present * pFactor + integral * iFactor + deriv * dFactor;
    }
}
