/*
 * Request body for a new room pointer, which supplies a random code when the caller gives none.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ActionQuiz.RequestObjects
{
    [System.Serializable]
    public struct PointerCreate
    {
        public string pointer_code;
        /// <summary>
        /// Shared by all instances and seeded once, when the type is first used, from
        /// DateTime.Now.Ticks cast to int.
        /// </summary>
        private static System.Random random = new System.Random((int)DateTime.Now.Ticks);
        private static string RandomString(int length)
        {
            return new string(Enumerable.Range(0, length).Select(x => "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[random.Next(0, "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length)]).ToArray());
        }


        public PointerCreate(string pointer_code)
        {            
            if (String.IsNullOrEmpty(pointer_code))
            {
                // Five letters, each drawn independently from A to Z, such as "KQZAB"; the same
                // letter can repeat.
                this.pointer_code = RandomString(5);
            }
            else
            {
                this.pointer_code = pointer_code;
            }
        }
    }
}
