/*
 * Converts successive wheel-sensor packets into a speed, keeping the previous time and revolution
 * counts between calls so each packet is compared with the one before.
 */
using UnityEngine;

public class SpeedSensor
{
    public int stopRevCounter_speed = 0;
    public int prev_measTime_speed;
    public int prev_revCount_speed;
    public int revCountZero = 0;
    public float speed = 0;
    public int deviceID;

    public float wheelCircumference = 2.096F;

    public float GetSpeed(byte[] data)
    {
        int measTime = data[5] | data[6] << 8;
        int revCount = data[7] | data[8] << 8;
        if (prev_measTime_speed != 0 && measTime != prev_measTime_speed && prev_measTime_speed < measTime && prev_revCount_speed < revCount)
        {
            // Example: 2 revolutions over 1024 time units gives 2.096 * 2 * 1024 / 1024 = 4.192,
            // then times 3.6 gives about 15.09.
            speed = wheelCircumference * (revCount - prev_revCount_speed) *1024F / (measTime - prev_measTime_speed);
            speed *= 3.6F;
            stopRevCounter_speed = 0;
        }
        else
        {
            stopRevCounter_speed++;

        }
        // Five packets in a row without progress force the speed to zero.
        if (stopRevCounter_speed >= 5)
        {
            stopRevCounter_speed = 5;
            speed = 0;
        }

        prev_measTime_speed = measTime;
        prev_revCount_speed = revCount;
        return speed;
    }
}
