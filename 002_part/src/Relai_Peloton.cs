/*
 * Plain record of a bot's peloton relay: waypoint, relay id, timing and count.
 */
using UnityEngine;

public class Relai_Peloton
{
    public int ID_BOT;
    public int WAYPOINT_INDEX;
    public int ID_RELAI;
    public int TIMING_RELAI;
    public int NB_BOTS;
}
