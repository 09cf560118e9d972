/*
 * Builds the starting formation of the bot pack from a shuffled list of bot indices. Each shuffled
 * position is matched to a fixed grid slot, and that slot writes a lateral offset, a side value
 * and a row depth into the bot's entry in List_Data_Bots_Peloton. The bot in the first slot is
 * also stored in num_bot_relai, flagged to take the relay and appended to List_Group_Relai_Peloton
 * as the opening relay record. The call to Melanger<int> returns nothing that is kept, so any
 * reordering must happen inside the array it receives. nb_bots_peloton, the bot list and the relay
 * list must be ready before this method runs. Each bot's final offset is then copied into
 * save_offset, so both fields start out equal.
 */
using System;
using UnityEngine;
using PathCreation;
using System.Linq;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;
using System.IO.Compression;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using System.Net.Http;
using EasyRoads3Dv3;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class Detail_Career_Step5 : MonoBehaviour
{
    /// <summary>
    /// Places every bot of the pack on a fixed 94-slot grid. Slot k of the grid goes to bot
    /// cles_tirage[k], so the shuffle decides who lands where while the shape of the pack stays the
    /// same. Slot 0 is the lead rider, who is also registered as the first relay. Each slot sets
    /// newoffset (lateral distance), droitegauche (side, 0 or 1) and placement_peloton (row depth).
    /// </summary>
    private void Chargement_Placement_Peloton()
    {

        // Holds each bot index 0..nb_bots_peloton-1 exactly once. Because it is a permutation,
        // each bot i matches exactly one cles_tirage[k] below, so each bot is written once.
        // Indices up to cles_tirage[93] are read, so nb_bots_peloton must be at least 94 or these
        // reads throw. Any bots beyond the first 94 slots get no placement here.
        int[] cles_tirage = Enumerable.ToArray(Enumerable.Range(0, nb_bots_peloton));

        // The shuffle runs before any slot is read. Without it, bot k would always take slot k and
        // the same bot would always lead.
        Melanger<int>(cles_tirage);

        // Toggled once per loop pass, so it always equals i % 2 at the start of pass i. Only the
        // leader reads it, which means the leader's side follows the parity of its own index. For
        // example, a leader with index 7 gets side 1.
        int iscontent = 0;

        // Each pass tests bot i against every slot, but only its own slot matches. This is the
        // same as assigning slot k directly to cles_tirage[k].
        for (int i = 0; i < nb_bots_peloton; i++)
        {
            Data_Bots data_bot = new Data_Bots();

            // Slot 0, the leader: centred on row 1, ahead of every other row.
            if (i == cles_tirage[0])
            {
                // Offset 0 puts the leader on the centre line. Depth 1 is the smallest depth in
                // the grid, 1.5 ahead of the first pair at 2.5. Indexing with cles_tirage[0]
                // reaches the same entry as i would, because the enclosing test has just shown the
                // two are equal.
                List_Data_Bots_Peloton[cles_tirage[0]].newoffset = 0;
                List_Data_Bots_Peloton[cles_tirage[0]].placement_peloton = 1;
                // This is the only slot whose side comes from a variable; every other slot writes
                // a literal 0 or 1. The value works out to cles_tirage[0] % 2, so a different lead
                // bot can give a different side.
                List_Data_Bots_Peloton[cles_tirage[0]].droitegauche = iscontent;
                // Remembers which bot currently holds the front relay.
                num_bot_relai = cles_tirage[0];

                // A relay record is built only in this branch, so each run of the method produces
                // exactly one record, for whichever bot the shuffle put first.
                Relai_Peloton data_relai_bot = new Relai_Peloton();
                // Inside this branch i equals cles_tirage[0], so this is the leader's own index.
                data_relai_bot.ID_BOT = i;
                // The leader is the first entry in the relay rotation, starting at timing 0,
                // waypoint 0, with a group of one.
                data_relai_bot.ID_RELAI = 1;
                // Both counters start at zero for this opening record, and NB_BOTS counts only the
                // leader. Later changes to these fields happen elsewhere, not in this method.
                data_relai_bot.TIMING_RELAI = 0;
                data_relai_bot.WAYPOINT_INDEX = 0;
                data_relai_bot.NB_BOTS = 1;
                // Assumes the relay list is empty or already reset before this runs. Otherwise the
                // leader is appended after older entries.
                List_Group_Relai_Peloton.Add(data_relai_bot);

                // Flags this bot as the one that must take the pack relay.
                List_Data_Bots_Peloton[cles_tirage[0]].Doit_Prendre_Relais_Peloton = 1;
            }

            // Slots 1 and 2 form row 2.5, one bot on each side at offset 0.6.
            if (i == cles_tirage[1])
            {
                // Row 2.5 lies 1.5 behind the leader. Its two bots share offset 0.6 and depth 2.5,
                // and they differ only in the side value, 0 here and 1 in slot 2.
                List_Data_Bots_Peloton[cles_tirage[1]].newoffset = 0.6f;
                List_Data_Bots_Peloton[cles_tirage[1]].placement_peloton = 2.5f;
                List_Data_Bots_Peloton[cles_tirage[1]].droitegauche = 0;
            }

            // Second half of the 0.6 pair. It has the same offset and depth as slot 1, with the
            // opposite side value.
            if (i == cles_tirage[2])
            {
                // If this slot copied slot 1's side value, both bots of row 2.5 would get
                // identical offset, side and depth.
                List_Data_Bots_Peloton[cles_tirage[2]].newoffset = 0.6f;
                List_Data_Bots_Peloton[cles_tirage[2]].placement_peloton = 2.5f;
                List_Data_Bots_Peloton[cles_tirage[2]].droitegauche = 1;
            }

            // Slots 3 to 5 form row 4: one centred bot and a 0.9 pair. Slot 4 uses side 0 and slot
            // 5 uses side 1.
            if (i == cles_tirage[3])
            {
                // Row 4 lies 1.5 behind row 2.5. Its centred bot writes side 0 as a constant,
                // unlike the leader, whose side depends on its index.
                List_Data_Bots_Peloton[cles_tirage[3]].newoffset = 0;
                List_Data_Bots_Peloton[cles_tirage[3]].placement_peloton = 4;
                List_Data_Bots_Peloton[cles_tirage[3]].droitegauche = 0;
            }

            // First bot of the 0.9 pair in row 4. The value 0.9 is 0.3 away from the 0.6 used in
            // rows 2.5 and 5.5, so this pair does not line up with the rows just ahead or behind.
            if (i == cles_tirage[4])
            {
                // 0.9 is 0.3 wider than the 0.6 pair in row 2.5, which staggers this pair behind
                // the earlier one.
                List_Data_Bots_Peloton[cles_tirage[4]].newoffset = 0.9f;
                List_Data_Bots_Peloton[cles_tirage[4]].placement_peloton = 4;
                List_Data_Bots_Peloton[cles_tirage[4]].droitegauche = 0;
            }

            // Completes row 4 with three bots: offset 0, plus 0.9 with side 0 and side 1.
            if (i == cles_tirage[5])
            {
                // Same offset and depth as slot 4, with the other side value.
                List_Data_Bots_Peloton[cles_tirage[5]].newoffset = 0.9f;
                List_Data_Bots_Peloton[cles_tirage[5]].placement_peloton = 4;
                List_Data_Bots_Peloton[cles_tirage[5]].droitegauche = 1;
            }

            // Slots 6 to 9 form row 5.5: pairs at 0.6 and 1.2, one bot on each side.
            if (i == cles_tirage[6])
            {
                // Row 5.5 lies 1.5 behind row 4. Its 0.6 pair sits on the same lines as row 2.5
                // two rows ahead, while it avoids the 0.9 pair of row 4 directly in front.
                List_Data_Bots_Peloton[cles_tirage[6]].newoffset = 0.6f;
                List_Data_Bots_Peloton[cles_tirage[6]].placement_peloton = 5.5f;
                List_Data_Bots_Peloton[cles_tirage[6]].droitegauche = 0;
            }

            // The second 0.6 bot of row 5.5. Slots 6 and 7 mirror slots 1 and 2 three depth units
            // further back: 5.5 − 2.5 = 3.
            if (i == cles_tirage[7])
            {
                List_Data_Bots_Peloton[cles_tirage[7]].newoffset = 0.6f;
                List_Data_Bots_Peloton[cles_tirage[7]].placement_peloton = 5.5f;
                List_Data_Bots_Peloton[cles_tirage[7]].droitegauche = 1;
            }

            // The 1.2 pair widens row 5.5 to four bots. For each side value the offsets go 0.6
            // then 1.2, a constant step of 0.6.
            if (i == cles_tirage[8])
            {
                List_Data_Bots_Peloton[cles_tirage[8]].newoffset = 1.2f;
                List_Data_Bots_Peloton[cles_tirage[8]].placement_peloton = 5.5f;
                List_Data_Bots_Peloton[cles_tirage[8]].droitegauche = 0;
            }

            // Last slot of the fixed opening rows. Slots 0 to 9 hold 1 + 2 + 3 + 4 = 10 bots
            // before the repeating pattern starts at slot 10.
            if (i == cles_tirage[9])
            {
                List_Data_Bots_Peloton[cles_tirage[9]].newoffset = 1.2f;
                List_Data_Bots_Peloton[cles_tirage[9]].placement_peloton = 5.5f;
                List_Data_Bots_Peloton[cles_tirage[9]].droitegauche = 1;
            }

            // From here the rows alternate between two layouts, 1.5 apart in depth. A five-bot row
            // has offsets 0, 0.9, 0.9, 1.5, 1.5. A six-bot row has offsets 0.6, 0.6, 1.2, 1.2,
            // 1.8, 1.8. Offsets of neighbouring rows never coincide, so riders sit staggered.
            // Paired offsets always take side 0 then side 1.
            if (i == cles_tirage[10] || i == cles_tirage[11] || i == cles_tirage[12] || i == cles_tirage[13] || i == cles_tirage[14])
            {
                // Each block first tests whether bot i holds any slot of that row. Only then do
                // the inner tests pick the single slot that matches. Because cles_tirage holds
                // each bot once, the outer test changes no result and only skips comparisons for
                // bots in other rows.
                if (i == cles_tirage[10])
                {
                    // Row 7 opens the five-bot layout. It is row 4's layout (0, 0.9, 0.9) plus an
                    // outer 1.5 pair, placed 1.5 behind row 5.5.
                    List_Data_Bots_Peloton[cles_tirage[10]].newoffset = 0f;
                    List_Data_Bots_Peloton[cles_tirage[10]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[10]].placement_peloton = 7;
                }

                // The 0.9 pair of row 7 falls halfway between row 5.5's 0.6 and 1.2, 0.3 from
                // each.
                if (i == cles_tirage[11])
                {
                    List_Data_Bots_Peloton[cles_tirage[11]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[11]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[11]].placement_peloton = 7;
                }

                // Side 1 copy of slot 11. In every row a pair shares offset and depth, and only
                // the side value changes.
                if (i == cles_tirage[12])
                {
                    List_Data_Bots_Peloton[cles_tirage[12]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[12]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[12]].placement_peloton = 7;
                }

                // 1.5 sits 0.3 beyond row 5.5's 1.2 and 0.3 short of row 8.5's 1.8, so the outer
                // riders are staggered as well.
                if (i == cles_tirage[13])
                {
                    List_Data_Bots_Peloton[cles_tirage[13]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[13]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[13]].placement_peloton = 7;
                }

                // Fifth and last bot of row 7. Five-bot rows take 5 slots and six-bot rows take 6,
                // so each two-row cycle uses 11 slots.
                if (i == cles_tirage[14])
                {
                    List_Data_Bots_Peloton[cles_tirage[14]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[14]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[14]].placement_peloton = 7;
                }
            }

            // Six-bot row at depth 8.5, slots 15 to 20.
            if (i == cles_tirage[15] || i == cles_tirage[16] || i == cles_tirage[17] || i == cles_tirage[18] || i == cles_tirage[19] || i == cles_tirage[20])
            {
                // Row 8.5, the first six-bot row of the repeating part. It lies 1.5 behind row 7
                // and uses the same 0.6 and 1.2 pairs as row 5.5, with an added 1.8 pair.
                if (i == cles_tirage[15])
                {
                    // First slot of the six-bot layout: offset 0.6 with side 0. Every later
                    // six-bot row begins the same way at slot 15 + 11m.
                    List_Data_Bots_Peloton[cles_tirage[15]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[15]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[15]].placement_peloton = 8.5f;
                }

                // Side 1 copy of slot 15, same offset 0.6 and depth 8.5.
                if (i == cles_tirage[16])
                {
                    List_Data_Bots_Peloton[cles_tirage[16]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[16]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[16]].placement_peloton = 8.5f;
                }

                // The 1.2 pair. Within row 8.5 the offsets step by 0.6: 0.6, 1.2, 1.8.
                if (i == cles_tirage[17])
                {
                    List_Data_Bots_Peloton[cles_tirage[17]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[17]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[17]].placement_peloton = 8.5f;
                }

                // Side 1 copy of slot 17.
                if (i == cles_tirage[18])
                {
                    List_Data_Bots_Peloton[cles_tirage[18]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[18]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[18]].placement_peloton = 8.5f;
                }

                // 1.8 is the largest offset any slot gets. Six-bot rows are therefore the widest
                // rows in the grid, 0.3 wider than the 1.5 of five-bot rows.
                if (i == cles_tirage[19])
                {
                    List_Data_Bots_Peloton[cles_tirage[19]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[19]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[19]].placement_peloton = 8.5f;
                }

                // Closes row 8.5. Slots 0 to 20 now hold 21 bots: 10 in the opening rows plus 5
                // and 6 in the first cycle.
                if (i == cles_tirage[20])
                {
                    List_Data_Bots_Peloton[cles_tirage[20]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[20]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[20]].placement_peloton = 8.5f;
                }
            }

            // Five-bot row at depth 10, slots 21 to 25. The same pattern repeats every two rows:
            // depth rises by 3 and the slot index by 11.
            if (i == cles_tirage[21] || i == cles_tirage[22] || i == cles_tirage[23] || i == cles_tirage[24] || i == cles_tirage[25])
            {
                // Start of the second cycle. Slot 21 = 10 + 11 and depth 10 = 7 + 3, so it is the
                // centred bot of the next five-bot row.
                if (i == cles_tirage[21])
                {
                    // Offset 0 with side 0, as for every centred slot after the leader.
                    List_Data_Bots_Peloton[cles_tirage[21]].newoffset = 0f;
                    List_Data_Bots_Peloton[cles_tirage[21]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[21]].placement_peloton = 10;
                }

                if (i == cles_tirage[22])
                {
                    List_Data_Bots_Peloton[cles_tirage[22]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[22]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[22]].placement_peloton = 10;
                }

                if (i == cles_tirage[23])
                {
                    List_Data_Bots_Peloton[cles_tirage[23]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[23]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[23]].placement_peloton = 10;
                }

                // Outer pair of row 10 at 1.5, staggered against 1.2 and 1.8 in rows 8.5 and 11.5.
                if (i == cles_tirage[24])
                {
                    List_Data_Bots_Peloton[cles_tirage[24]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[24]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[24]].placement_peloton = 10;
                }

                if (i == cles_tirage[25])
                {
                    List_Data_Bots_Peloton[cles_tirage[25]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[25]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[25]].placement_peloton = 10;
                }
            }

            // Six-bot row at depth 11.5, slots 26 to 31.
            if (i == cles_tirage[26] || i == cles_tirage[27] || i == cles_tirage[28] || i == cles_tirage[29] || i == cles_tirage[30] || i == cles_tirage[31])
            {
                // Row 11.5 repeats row 8.5 one cycle later: first slot 15 + 11 = 26, depth 8.5 + 3
                // = 11.5.
                if (i == cles_tirage[26])
                {
                    List_Data_Bots_Peloton[cles_tirage[26]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[26]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[26]].placement_peloton = 11.5f;
                }

                if (i == cles_tirage[27])
                {
                    List_Data_Bots_Peloton[cles_tirage[27]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[27]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[27]].placement_peloton = 11.5f;
                }

                if (i == cles_tirage[28])
                {
                    List_Data_Bots_Peloton[cles_tirage[28]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[28]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[28]].placement_peloton = 11.5f;
                }

                if (i == cles_tirage[29])
                {
                    List_Data_Bots_Peloton[cles_tirage[29]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[29]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[29]].placement_peloton = 11.5f;
                }

                // Outer 1.8 pair of row 11.5, slots 30 and 31, the last two slots of the second
                // cycle.
                if (i == cles_tirage[30])
                {
                    List_Data_Bots_Peloton[cles_tirage[30]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[30]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[30]].placement_peloton = 11.5f;
                }

                if (i == cles_tirage[31])
                {
                    List_Data_Bots_Peloton[cles_tirage[31]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[31]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[31]].placement_peloton = 11.5f;
                }
            }

            // Five-bot row at depth 13, slots 32 to 36.
            if (i == cles_tirage[32] || i == cles_tirage[33] || i == cles_tirage[34] || i == cles_tirage[35] || i == cles_tirage[36])
            {
                // Worked formula for five-bot rows: the m-th such row (m from 0 to 7) starts at
                // slot 10 + 11m with depth 7 + 3m. Here m = 2 gives slot 32 and depth 13.
                if (i == cles_tirage[32])
                {
                    List_Data_Bots_Peloton[cles_tirage[32]].newoffset = 0f;
                    List_Data_Bots_Peloton[cles_tirage[32]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[32]].placement_peloton = 13;
                }

                if (i == cles_tirage[33])
                {
                    List_Data_Bots_Peloton[cles_tirage[33]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[33]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[33]].placement_peloton = 13;
                }

                if (i == cles_tirage[34])
                {
                    List_Data_Bots_Peloton[cles_tirage[34]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[34]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[34]].placement_peloton = 13;
                }

                // Outer pair of row 13. It keeps the 1.5 offset used by every five-bot row.
                if (i == cles_tirage[35])
                {
                    List_Data_Bots_Peloton[cles_tirage[35]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[35]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[35]].placement_peloton = 13;
                }

                if (i == cles_tirage[36])
                {
                    List_Data_Bots_Peloton[cles_tirage[36]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[36]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[36]].placement_peloton = 13;
                }
            }

            // Six-bot row at depth 14.5, slots 37 to 42.
            if (i == cles_tirage[37] || i == cles_tirage[38] || i == cles_tirage[39] || i == cles_tirage[40] || i == cles_tirage[41] || i == cles_tirage[42])
            {
                // Six-bot rows follow the same rule: the m-th (m from 0 to 6) starts at slot 15 +
                // 11m with depth 8.5 + 3m. Here m = 2 gives slot 37 and depth 14.5.
                if (i == cles_tirage[37])
                {
                    List_Data_Bots_Peloton[cles_tirage[37]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[37]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[37]].placement_peloton = 14.5f;
                }

                if (i == cles_tirage[38])
                {
                    List_Data_Bots_Peloton[cles_tirage[38]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[38]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[38]].placement_peloton = 14.5f;
                }

                if (i == cles_tirage[39])
                {
                    List_Data_Bots_Peloton[cles_tirage[39]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[39]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[39]].placement_peloton = 14.5f;
                }

                if (i == cles_tirage[40])
                {
                    List_Data_Bots_Peloton[cles_tirage[40]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[40]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[40]].placement_peloton = 14.5f;
                }

                // Outermost pair of row 14.5 at 1.8, slots 41 and 42.
                if (i == cles_tirage[41])
                {
                    List_Data_Bots_Peloton[cles_tirage[41]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[41]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[41]].placement_peloton = 14.5f;
                }

                if (i == cles_tirage[42])
                {
                    List_Data_Bots_Peloton[cles_tirage[42]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[42]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[42]].placement_peloton = 14.5f;
                }
            }

            // Five-bot row at depth 16, slots 43 to 47.
            if (i == cles_tirage[43] || i == cles_tirage[44] || i == cles_tirage[45] || i == cles_tirage[46] || i == cles_tirage[47])
            {
                // Five-bot row with m = 3: slot 10 + 33 = 43, depth 7 + 9 = 16.
                if (i == cles_tirage[43])
                {
                    // Centre slot of row 16. The integer literal 0 gives the same value as the 0f
                    // used in the other centred slots.
                    List_Data_Bots_Peloton[cles_tirage[43]].newoffset = 0;
                    List_Data_Bots_Peloton[cles_tirage[43]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[43]].placement_peloton = 16;
                }

                if (i == cles_tirage[44])
                {
                    List_Data_Bots_Peloton[cles_tirage[44]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[44]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[44]].placement_peloton = 16;
                }

                if (i == cles_tirage[45])
                {
                    List_Data_Bots_Peloton[cles_tirage[45]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[45]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[45]].placement_peloton = 16;
                }

                if (i == cles_tirage[46])
                {
                    List_Data_Bots_Peloton[cles_tirage[46]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[46]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[46]].placement_peloton = 16;
                }

                if (i == cles_tirage[47])
                {
                    List_Data_Bots_Peloton[cles_tirage[47]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[47]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[47]].placement_peloton = 16;
                }
            }

            // Six-bot row at depth 17.5, slots 48 to 53.
            if (i == cles_tirage[48] || i == cles_tirage[49] || i == cles_tirage[50] || i == cles_tirage[51] || i == cles_tirage[52] || i == cles_tirage[53])
            {
                // Six-bot row with m = 3: slot 15 + 33 = 48, depth 8.5 + 9 = 17.5.
                if (i == cles_tirage[48])
                {
                    List_Data_Bots_Peloton[cles_tirage[48]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[48]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[48]].placement_peloton = 17.5f;
                }

                if (i == cles_tirage[49])
                {
                    List_Data_Bots_Peloton[cles_tirage[49]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[49]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[49]].placement_peloton = 17.5f;
                }

                if (i == cles_tirage[50])
                {
                    List_Data_Bots_Peloton[cles_tirage[50]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[50]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[50]].placement_peloton = 17.5f;
                }

                if (i == cles_tirage[51])
                {
                    List_Data_Bots_Peloton[cles_tirage[51]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[51]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[51]].placement_peloton = 17.5f;
                }

                // Outer 1.8 pair of row 17.5, slots 52 and 53.
                if (i == cles_tirage[52])
                {
                    List_Data_Bots_Peloton[cles_tirage[52]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[52]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[52]].placement_peloton = 17.5f;
                }

                if (i == cles_tirage[53])
                {
                    List_Data_Bots_Peloton[cles_tirage[53]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[53]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[53]].placement_peloton = 17.5f;
                }
            }

            // Five-bot row at depth 19, slots 54 to 58.
            if (i == cles_tirage[54] || i == cles_tirage[55] || i == cles_tirage[56] || i == cles_tirage[57] || i == cles_tirage[58])
            {
                // Five-bot row with m = 4: slot 10 + 44 = 54, depth 7 + 12 = 19.
                if (i == cles_tirage[54])
                {
                    List_Data_Bots_Peloton[cles_tirage[54]].newoffset = 0f;
                    List_Data_Bots_Peloton[cles_tirage[54]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[54]].placement_peloton = 19;
                }

                if (i == cles_tirage[55])
                {
                    List_Data_Bots_Peloton[cles_tirage[55]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[55]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[55]].placement_peloton = 19;
                }

                if (i == cles_tirage[56])
                {
                    List_Data_Bots_Peloton[cles_tirage[56]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[56]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[56]].placement_peloton = 19;
                }

                if (i == cles_tirage[57])
                {
                    List_Data_Bots_Peloton[cles_tirage[57]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[57]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[57]].placement_peloton = 19;
                }

                if (i == cles_tirage[58])
                {
                    List_Data_Bots_Peloton[cles_tirage[58]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[58]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[58]].placement_peloton = 19;
                }
            }

            // Six-bot row at depth 20.5, slots 59 to 64.
            if (i == cles_tirage[59] || i == cles_tirage[60] || i == cles_tirage[61] || i == cles_tirage[62] || i == cles_tirage[63] || i == cles_tirage[64])
            {
                // Six-bot row with m = 4: slot 15 + 44 = 59, depth 8.5 + 12 = 20.5.
                if (i == cles_tirage[59])
                {
                    List_Data_Bots_Peloton[cles_tirage[59]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[59]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[59]].placement_peloton = 20.5f;
                }

                if (i == cles_tirage[60])
                {
                    List_Data_Bots_Peloton[cles_tirage[60]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[60]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[60]].placement_peloton = 20.5f;
                }

                if (i == cles_tirage[61])
                {
                    List_Data_Bots_Peloton[cles_tirage[61]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[61]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[61]].placement_peloton = 20.5f;
                }

                if (i == cles_tirage[62])
                {
                    List_Data_Bots_Peloton[cles_tirage[62]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[62]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[62]].placement_peloton = 20.5f;
                }

                if (i == cles_tirage[63])
                {
                    List_Data_Bots_Peloton[cles_tirage[63]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[63]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[63]].placement_peloton = 20.5f;
                }

                if (i == cles_tirage[64])
                {
                    List_Data_Bots_Peloton[cles_tirage[64]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[64]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[64]].placement_peloton = 20.5f;
                }
            }

            // Five-bot row at depth 22, slots 65 to 69.
            if (i == cles_tirage[65] || i == cles_tirage[66] || i == cles_tirage[67] || i == cles_tirage[68] || i == cles_tirage[69])
            {
                // Five-bot row with m = 5: slot 10 + 55 = 65, depth 7 + 15 = 22.
                if (i == cles_tirage[65])
                {
                    List_Data_Bots_Peloton[cles_tirage[65]].newoffset = 0f;
                    List_Data_Bots_Peloton[cles_tirage[65]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[65]].placement_peloton = 22;
                }

                if (i == cles_tirage[66])
                {
                    List_Data_Bots_Peloton[cles_tirage[66]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[66]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[66]].placement_peloton = 22;
                }

                if (i == cles_tirage[67])
                {
                    List_Data_Bots_Peloton[cles_tirage[67]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[67]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[67]].placement_peloton = 22;
                }

                if (i == cles_tirage[68])
                {
                    List_Data_Bots_Peloton[cles_tirage[68]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[68]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[68]].placement_peloton = 22;
                }

                if (i == cles_tirage[69])
                {
                    List_Data_Bots_Peloton[cles_tirage[69]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[69]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[69]].placement_peloton = 22;
                }
            }

            // Six-bot row at depth 23.5, slots 70 to 75.
            if (i == cles_tirage[70] || i == cles_tirage[71] || i == cles_tirage[72] || i == cles_tirage[73] || i == cles_tirage[74] || i == cles_tirage[75])
            {
                // Six-bot row with m = 5: slot 15 + 55 = 70, depth 8.5 + 15 = 23.5.
                if (i == cles_tirage[70])
                {
                    List_Data_Bots_Peloton[cles_tirage[70]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[70]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[70]].placement_peloton = 23.5f;
                }

                if (i == cles_tirage[71])
                {
                    List_Data_Bots_Peloton[cles_tirage[71]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[71]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[71]].placement_peloton = 23.5f;
                }

                if (i == cles_tirage[72])
                {
                    List_Data_Bots_Peloton[cles_tirage[72]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[72]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[72]].placement_peloton = 23.5f;
                }

                if (i == cles_tirage[73])
                {
                    List_Data_Bots_Peloton[cles_tirage[73]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[73]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[73]].placement_peloton = 23.5f;
                }

                if (i == cles_tirage[74])
                {
                    List_Data_Bots_Peloton[cles_tirage[74]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[74]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[74]].placement_peloton = 23.5f;
                }

                if (i == cles_tirage[75])
                {
                    List_Data_Bots_Peloton[cles_tirage[75]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[75]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[75]].placement_peloton = 23.5f;
                }
            }

            // Five-bot row at depth 25, slots 76 to 80.
            if (i == cles_tirage[76] || i == cles_tirage[77] || i == cles_tirage[78] || i == cles_tirage[79] || i == cles_tirage[80])
            {
                // Five-bot row with m = 6: slot 10 + 66 = 76, depth 7 + 18 = 25.
                if (i == cles_tirage[76])
                {
                    List_Data_Bots_Peloton[cles_tirage[76]].newoffset = 0f;
                    List_Data_Bots_Peloton[cles_tirage[76]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[76]].placement_peloton = 25;
                }

                if (i == cles_tirage[77])
                {
                    List_Data_Bots_Peloton[cles_tirage[77]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[77]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[77]].placement_peloton = 25;
                }

                if (i == cles_tirage[78])
                {
                    List_Data_Bots_Peloton[cles_tirage[78]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[78]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[78]].placement_peloton = 25;
                }

                if (i == cles_tirage[79])
                {
                    List_Data_Bots_Peloton[cles_tirage[79]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[79]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[79]].placement_peloton = 25;
                }

                if (i == cles_tirage[80])
                {
                    List_Data_Bots_Peloton[cles_tirage[80]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[80]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[80]].placement_peloton = 25;
                }
            }

            // Six-bot row at depth 26.5, slots 81 to 86.
            if (i == cles_tirage[81] || i == cles_tirage[82] || i == cles_tirage[83] || i == cles_tirage[84] || i == cles_tirage[85] || i == cles_tirage[86])
            {
                // Six-bot row with m = 6: slot 15 + 66 = 81, depth 8.5 + 18 = 26.5. This is the
                // last complete six-bot row.
                if (i == cles_tirage[81])
                {
                    List_Data_Bots_Peloton[cles_tirage[81]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[81]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[81]].placement_peloton = 26.5f;
                }

                if (i == cles_tirage[82])
                {
                    List_Data_Bots_Peloton[cles_tirage[82]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[82]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[82]].placement_peloton = 26.5f;
                }

                if (i == cles_tirage[83])
                {
                    List_Data_Bots_Peloton[cles_tirage[83]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[83]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[83]].placement_peloton = 26.5f;
                }

                if (i == cles_tirage[84])
                {
                    List_Data_Bots_Peloton[cles_tirage[84]].newoffset = 1.2f;
                    List_Data_Bots_Peloton[cles_tirage[84]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[84]].placement_peloton = 26.5f;
                }

                if (i == cles_tirage[85])
                {
                    List_Data_Bots_Peloton[cles_tirage[85]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[85]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[85]].placement_peloton = 26.5f;
                }

                if (i == cles_tirage[86])
                {
                    List_Data_Bots_Peloton[cles_tirage[86]].newoffset = 1.8f;
                    List_Data_Bots_Peloton[cles_tirage[86]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[86]].placement_peloton = 26.5f;
                }
            }

            // Five-bot row at depth 28, slots 87 to 91.
            if (i == cles_tirage[87] || i == cles_tirage[88] || i == cles_tirage[89] || i == cles_tirage[90] || i == cles_tirage[91])
            {
                // Last five-bot row, m = 7: slot 10 + 77 = 87, depth 7 + 21 = 28.
                if (i == cles_tirage[87])
                {
                    List_Data_Bots_Peloton[cles_tirage[87]].newoffset = 0f;
                    List_Data_Bots_Peloton[cles_tirage[87]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[87]].placement_peloton = 28;
                }

                if (i == cles_tirage[88])
                {
                    List_Data_Bots_Peloton[cles_tirage[88]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[88]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[88]].placement_peloton = 28;
                }

                if (i == cles_tirage[89])
                {
                    List_Data_Bots_Peloton[cles_tirage[89]].newoffset = 0.9f;
                    List_Data_Bots_Peloton[cles_tirage[89]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[89]].placement_peloton = 28;
                }

                if (i == cles_tirage[90])
                {
                    List_Data_Bots_Peloton[cles_tirage[90]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[90]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[90]].placement_peloton = 28;
                }

                // Slot 91 ends the last complete row, so 92 bots have been placed at this point.
                if (i == cles_tirage[91])
                {
                    List_Data_Bots_Peloton[cles_tirage[91]].newoffset = 1.5f;
                    List_Data_Bots_Peloton[cles_tirage[91]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[91]].placement_peloton = 28;
                }
            }

            // The last row, at depth 29.5, is only partly filled, with the 0.6 pair in slots 92
            // and 93. Grid total: 1+2+3+4 = 10 bots in the first four rows, plus 8 five-bot rows
            // (40) and 7 six-bot rows (42), plus 2, which gives 94 slots.
            if (i == cles_tirage[92] || i == cles_tirage[93])
            {
                // Slots 92 and 93 start a six-bot row with m = 7: 15 + 77 = 92 and 8.5 + 21 =
                // 29.5. Only its 0.6 pair exists, so the 1.2 and 1.8 positions of this row stay
                // empty.
                if (i == cles_tirage[92])
                {
                    List_Data_Bots_Peloton[cles_tirage[92]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[92]].droitegauche = 0;
                    List_Data_Bots_Peloton[cles_tirage[92]].placement_peloton = 29.5f;
                }

                // Slot 93 is the highest index read from cles_tirage in this method. It sets the
                // lower bound of 94 on nb_bots_peloton.
                if (i == cles_tirage[93])
                {
                    List_Data_Bots_Peloton[cles_tirage[93]].newoffset = 0.6f;
                    List_Data_Bots_Peloton[cles_tirage[93]].droitegauche = 1;
                    List_Data_Bots_Peloton[cles_tirage[93]].placement_peloton = 29.5f;
                }
            }

            // Flip the side value for the next pass.
            if (iscontent == 0)
            {
                // Reached on even passes. After pass i the variable holds (i + 1) % 2, the value
                // the next pass would pass on to a leader.
                iscontent = 1;
            }
            else
            {
                // Reached on odd passes. Resetting to 0 keeps the value to 0 or 1, the same range
                // as the constant side values.
                iscontent = 0;
            }

            // This runs after this pass has written bot i's own slot, so the saved value is the
            // new offset. Moving this line above the slot checks would save the previous offset
            // instead.
            List_Data_Bots_Peloton[i].save_offset = List_Data_Bots_Peloton[i].newoffset;
        }
    }
}
