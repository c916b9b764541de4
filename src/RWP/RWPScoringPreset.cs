/*
 * Serializable scoring preset that holds the points for right, wrong, pass and steal answers plus
 * a lockIn flag. The constructor copies the four scores and the flag, and the caller sets name.
 */
using System;
using UnityEngine;

namespace RWP
{
    [Serializable]
    public class RWPScoringPreset
    {
        public string name;
        public int rightPoints;
        public int wrongPoints;
        public int passPoints;
        public int stealPoints;
        public bool lockIn;

        public RWPScoringPreset(string n, int r, int w, int p, int s, bool l)
        {
            rightPoints = r;
            wrongPoints = w;
            passPoints = p;
            stealPoints = s;
            lockIn = l;
        }
    }
}
