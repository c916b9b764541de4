using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Play
{
    public static class StateManager
    {
        private static LinkedList<State> _gameStack;
        private static State _currentState;
        /// <summary>
        /// If we don't set this up with an initial state we can't use other functions on it
        /// </summary>
        /// <returns></returns>
        public static State Setup()
        {
            if (_gameStack == null)
            {
                return Reset();
            }
            return Peek();
        }
        /// <summary>
        /// Nukes the whole game stack and resets it to the default starting state
        /// </summary>
        /// <returns></returns>
        public static State Reset()
        {
            _gameStack = new LinkedList<State>();
            return PushState(State.Default);
        }
        public static State Reset(State replace)
        {
            _gameStack = new LinkedList<State>();
            return PushState(replace);
        }
        /// <summary>
        /// Pops the most recently added state and returns it if possible, if it's empty we default
        /// </summary>
        /// <returns></returns>
        public static State PopState()
        {
            if (_gameStack.Count > 0)
            {
                _gameStack.RemoveLast();
            }
            if (_gameStack.Count == 0)
            {
                return PushState(State.Default);
            }
            return Peek();
        }
        /// <summary>
        /// Pops whatever state is given instead of the most recently added state, defaults if the stack is empty
        /// </summary>
        /// <returns></returns>
        public static State PopState(State thisState)
        {
            if (_gameStack.Count == 0)
            {
                return PushState(State.Default);
            }
            while (_gameStack.Contains(thisState))
            {
                _gameStack.Remove(thisState);
            }
            if (_gameStack.Count == 0)
            {
                return PushState(State.Default);
            }
            return Peek();
        }
        /// <summary>
        /// Simple push function that adds a state to the top of the stack
        /// </summary>
        /// <param name="thisState"></param>
        /// <returns></returns>
        public static State PushState(State thisState)
        {
            if (!_gameStack.Contains(thisState))
            {
                _gameStack.AddLast(thisState);
            }
            else
            {
                PopState(thisState);
                PushState(thisState);
            }
            
            return Peek();
        }
        /// <summary>
        /// pops current state, pushes new state to the stack and then returns it
        /// </summary>
        /// <param name="thisState"></param>
        /// <returns></returns>
        public static State ChangeState(State thisState)
        {
            if (_gameStack.Count > 0)
            {
                _gameStack.RemoveLast();
            }
            _gameStack.AddLast(thisState);
            return Peek();
        }
        /// <summary>
        /// returns the state on top of the stack
        /// </summary>
        /// <returns></returns>
        public static State Peek()
        {
            return _gameStack.Last.Value;
        }
        /// <summary>
        /// keeps the state in the same place in the stack, doesn't replace it with default, just changes what's in the stack.
        /// if it's not in the stack then it just pushes the state to the stack.
        /// </summary>
        /// <param name="oldState"></param>
        /// <param name="newState"></param>
        /// <returns></returns>
        public static State ReplaceState(State oldState, State newState)
        {
            if (_gameStack.Contains(oldState))
            {
                _gameStack.Find(oldState).Value = newState;
            }
            else
            {
                PushState(newState);
            }
            return Peek();
        }
        /// <summary>
        /// Doesn't return any type of state, just tells you if a given state is in the stack or not
        /// </summary>
        /// <param name="thisState"></param>
        /// <returns></returns>
        public static bool ContainsState(State thisState)
        {
            return _gameStack.Contains(thisState);
        }
        public static bool ContainsState(List<State> thisState)
        {
            return _gameStack.Intersect(thisState).Any();
        }
        public static bool ContainsAllStates(List<State> thisState)
        {
            return !thisState.Except(_gameStack).Any();
        }
        public static bool ToggleState(State thisState)
        {
            if (ContainsState(thisState))
            {
                PopState(thisState);
                return false;
            }
            else
            {
                PushState(thisState);
                return true;
            }
        }
        public static LinkedList<State> GetStates()
        {
            return _gameStack;
        }
    }
}
