/*
 * Plain record tying a bot to a breakaway group with waypoint and relay timing.
 */
using UnityEngine;

public class Group_Echap
{
    public int ID_BOT;
    public int ID_GROUP;
    public int WAYPOINT_INDEX;
    public int ID_RELAI;
    public int TIMING_RELAI;
    public int NB_BOTS;
    public int PREND_RELAI;
}
