/*
 * Holds a single bot identifier as a plain data record without behaviour.
 */
using UnityEngine;

public class Aide_Relai_HT 
{
    public int ID_BOT;     
}
