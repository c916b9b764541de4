/*
 * Holds a room's game state as serialized in game_data: the current question, whether it is open,
 * the answer count, the game type, and the excluded players and teams. The two Exclude methods do
 * not change this instance. They append to the arrays of the room held by
 * GeneralGameplayManager.Instance.gameRoom, replacing each array with a copy one element longer.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace ActionQuiz.ResponseObjects
{
    [System.Serializable]
    public class GameAttributes
    {
        public int question_no;
        public bool question_open;
        public int answer_count;
        public string type;
        public int[] except_players;
        public int[] except_teams;
        public int? player_selected;
        public void ExcludeTeam(int teamNumber)
        {
            List<int> teams = GeneralGameplayManager.Instance.gameRoom.game_data.except_teams.ToList();
            teams.Add(teamNumber);
            GeneralGameplayManager.Instance.gameRoom.game_data.except_teams = teams.ToArray();
        }
        public void ExcludePlayer(int playerID)
        {
            List<int> players = GeneralGameplayManager.Instance.gameRoom.game_data.except_players.ToList();
            players.Add(playerID);
            GeneralGameplayManager.Instance.gameRoom.game_data.except_players = players.ToArray();
        }
    }
}
