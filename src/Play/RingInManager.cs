/*
 * Routes buzzer presses. While State.TestRingIns is on the stack, a press plays the team's buzz
 * clip once and marks the player or team as tested. Otherwise a team with a valid number is
 * penalised when State.RingInAvailable is absent. When it is present, the team gets its buzz,
 * RingInState 2 and the ring-in, and the state is removed, so later presses are penalised until
 * other code pushes it again. The countdown is frozen and PlayTimer's delay then passes the team
 * to GeneralGameplayManager.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Play
{
    public static class RingInManager
    {
        public static bool pausePenalty = false;
        public static void ControlScreenRing(TeamClass thisTeam)
        {
            RingInTeam(thisTeam, true);
        }
        public static void TestRingIn(PlayerClass thisPlayer)
        {
            //stop if it's already been tested
            if (thisPlayer.testRing)
            {
                return;
            }
            var team = thisPlayer.playerTeam;
            AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.buzzClip[team]);
            thisPlayer.testRing = true;
        }
        public static void TestRingIn(TeamClass thisTeam)
        {
            if (thisTeam.TestRing)
            {
                return;
            }
            var team = thisTeam.TeamNumber;
            // buzzClip is indexed by team number, so numbers past the team list are ignored.
            if (team >= GeneralGameplayManager.Instance.teams.Count)
            {
                return;
            }
            AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.buzzClip[team]);
            thisTeam.TestRing = true;
        }
        //playscreenring
        public static void RingInTeam(PlayerClass thisPlayer)
        {
            if (StateManager.ContainsState(State.TestRingIns))
            {
                TestRingIn(thisPlayer);
                return;
            }
            // Outside test mode a player's press counts as a press by the player's team.
            RingInTeam(thisPlayer.team);
        }
        public static void RingInTeam(TeamClass thisTeam, bool fromControl = false)
        {
            if (StateManager.ContainsState(State.TestRingIns))
            {
                TestRingIn(thisTeam);
                return;
            }
            var team = thisTeam.TeamNumber;
            if (team >= GeneralGameplayManager.Instance.teams.Count)
            {
                return;
            }
            //team shouldn't be able to ring because ringin isn't available
            if (!StateManager.ContainsState(State.RingInAvailable))
            {
                thisTeam.SetPenalty();
                return;
            }
            AudioManagerScript.Instance.PlayClip(AudioManagerScript.Instance.buzzClip[team]);
            thisTeam.RingInState = 2;//note active
            StateManager.PopState(State.RingInAvailable);
            // Switching TimerOn off freezes the countdown without calling TimerEnd, so
            // State.TimerOver is not pushed.
            PlayTimer.Instance.TimerOn = false;
            PlayTimer.Instance.WaitForRingDelay(thisTeam);
        }

        public static void RingInTeamAfterWait(TeamClass thisTeam)
        {
        }
    }
}
