/*
 * Watches buzzer keys while the game manager is in its ring-in phase. Depending on
 * teamRingInActive, it scans either one key per team or a row of four player keys per team. Each
 * stored key name is lower-cased before it is passed to Input.GetKeyDown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Categories
{
    public class RingInListenerScript : MonoBehaviour
    {
        /// <summary>
        /// Returns true when the team's RingInState is anything other than 3. The index is the team
        /// loop counter, so teams needs at least numberOfTeams entries.
        /// </summary>
        bool CheckRing(int index)
        {
            if(GeneralGameplayManager.Instance.teams[index].RingInState != 3)
            {
                return true;
            }

            return false;
        }

        // Update is called once per frame
        void Update()
        {
            if(JeoGameManager.Instance.GamePhase == (int)JeoGameManager.Phase.ringIn)
            {
                // A press of "-" ends this frame's check before any buzzer is scanned; "-" is also
                // the placeholder TeamSetupScript stores for a player with no key.
                if (Input.GetKeyDown("-"))
                {
                    return;
                }

                if (GeneralGameData.Instance.teamRingInActive)
                {
                    for (int i = 0; i < GeneralGameData.Instance.numberOfTeams; i++)
                    {
                        if (Input.GetKeyDown(GeneralGameData.Instance.teamBuzzers[i].ToLower()))
                        {
                            // The scan stops at the first pressed key whose team passes CheckRing,
                            // so lower team indices win when several keys go down in one frame.
                            if (CheckRing(i))
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < GeneralGameData.Instance.numberOfTeams; i++)
                    {
                        // Four player slots are read per team, so playerBuzzers needs a second
                        // dimension of at least 4.
                        for (int j = 0; j < 4; j++)
                        {
                            if (Input.GetKeyDown(GeneralGameData.Instance.playerBuzzers[i,j].ToLower()))
                            {
                                if (CheckRing(i))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            } 
        }
    }
}
