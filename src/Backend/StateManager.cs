using System.Collections.Generic;
using System.Linq;

namespace Backend
{
    public static class StateManager
    {
        static LinkedList<State>    _gameStack;
        static State                _currentState;

        /// <summary>
        /// If the _gameStack doesn't exist create a new one and push the default state.
        /// If it aleady exists return its current state.
        /// </summary>
        public static State Setup()
        {
            return _gameStack == null ? Reset() : Peek();
        }

        /// <summary>
        /// Clears the currently existing _gameStack and adds the default state.
        /// </summary>
        /// <returns>The state created from the Default enum</returns>
        public static State Reset()
        {
            _gameStack = new LinkedList<State>();

            return PushState(State.Default);
        }

        /// <summary>
        /// Clears the currently existing _gameStack and adds the state passed.
        /// </summary>
        /// <returns>The state created from the enum passed.</returns>
        /// <param name="replace">The enum that you would like to start your fresh stack off with.</param>
        public static State Reset(State replace)
        {
            _gameStack = new LinkedList<State>();

            return PushState(replace);
        }

        /// <summary>
        /// Removes the most recently added state. 
        /// If there is no state remaining, the default state is added.
        /// </summary>
        /// <returns>The state of the top of the stack.</returns>
        public static State PopState()
        {
            if (_gameStack.Count > 0)
            {
                _gameStack.RemoveLast();
            }

            return _gameStack.Count == 0 ? PushState(State.Default) : Peek();
        }

        /// <summary>
        /// Removes a specific state from the stack if it exists.
        /// </summary>
        /// <returns>The states from the provided enum array.</returns>
        /// <param name="theseStates">An array of enums to remove from the state stack.</param>
        public static State PopState(State[] theseStates)
        {
            if (_gameStack.Count == 0)
            {
                return PushState(State.Default);
            }

            foreach (State lookFor in theseStates)
            {
                while (_gameStack.Contains(lookFor))
                {
                    _gameStack.Remove(lookFor);
                }
            }

            return _gameStack.Count == 0 ? PushState(State.Default) : Peek();
        }

        /// <summary>
        /// Removes a specific state from the stack if it exists.
        /// </summary>
        /// <returns>The state from the provided enum</returns>
        /// <param name="thisState">The enum to remove from the state stack.</param>
        public static State PopState(State thisState)
        {
            if (_gameStack.Count == 0)
            {
                return PushState(State.Default);
            }

            while(_gameStack.Contains(thisState))
            {
                _gameStack.Remove(thisState);
            }

            return _gameStack.Count == 0 ? PushState(State.Default) : Peek();
        }

        /// <summary>
        /// Adds an State to the LinkedList of States (Last item is treated as the top of the stack).
        /// </summary>
        /// <returns>The enum that was added to the stack.</returns>
        /// <param name="thisState">The desired enum.</param>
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
        /// This pops the current state and then pushes the sent state. Effectively changes the current state.
        /// </summary>
        /// <returns>The new current state.</returns>
        /// <param name="thisState">This state is added to the stack as the new current state.</param>
        public static State ChangeState(State thisState)
        {
            if(_gameStack.Count >0)
            {
                _gameStack.RemoveLast();
            }

            _gameStack.AddLast(thisState);

            return Peek();
        }

        /// <summary>
        /// Returns the current top (active) state..
        /// </summary>
        /// <returns>The current state.</returns>
        public static State Peek()
        {
            return _gameStack.Last.Value;
        }

        /// <summary>
        /// Replaces the old state with the provided new state.
        /// </summary>
        /// <param name="oldState">The state to replace.</param>
        /// <param name="newState">The state to replace it with.</param>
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
        /// Checks whether the provided enum exists within the LinkedList (read: stack) already.
        /// </summary>
        public static bool ContainsState(State thisState)
        {
            return _gameStack.Contains(thisState);
        }

        public static bool ContainsState(List<State> thisState)
        {
            return _gameStack.Intersect(thisState).Any();
        }

        public static bool ToggleState(State thisState)
        {
            if (ContainsState(thisState))
            {
                PopState(thisState);
                
                return false;
            }
            
            PushState(thisState);
            
            return true;
        }

        public static LinkedList<State> GetStates()
        {
            return _gameStack;
        }
    }
}
