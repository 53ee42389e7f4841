/*
 * Implements a table-driven state machine for the calculator. Each State maps input codes to
 * Transitions, and each Transition holds the actions to run and the state to move to.
 * StateMachine.Handle asks the current state whether an input has a transition, runs that
 * transition's actions in list order with the raw input, then moves to the target state. Codes are
 * compared upper-cased, and a state may also hold matchers that let a whole class of inputs share
 * one transition through the matcher's Code. Input with no transition in the current state is
 * ignored and leaves the state unchanged.
 */
using Dorveren.SunSystems.V4.UI.Calculator.Matcher;
using Dorveren.SunSystems.V4.UI.Calculator.Action;
using System;
using System.Collections.Generic;

namespace Dorveren.SunSystems.V4.UI.Calculator
{
	public class State
	{
        /// <summary>
        /// Keyed by the upper-cased event code, so exact lookups ignore case.
        /// </summary>
        private Dictionary<string, Transition> _transitions = new Dictionary<string, Transition>();
        private string _name;
        private List<AbstractMatcher> _matchers = new List<AbstractMatcher>();

        public State(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public bool HasTransition(string input)
        {
            // The exact code is checked before the matchers, and either one is enough.
            if (_transitions.ContainsKey(input.ToUpper())) {
                return true;
            }
            
            bool hasTransition = false;
            foreach (AbstractMatcher matcher in _matchers) {
                if (matcher.IsMatch(input)) {
                    hasTransition = true;
                    break;
                }
            }
            return hasTransition;
        }

        public Transition GetTransition(string input)
        {
            string key = input.ToUpper();
            // Matchers are tried first, in the order they were added, and the first match replaces
            // the key with its Code, so such input takes the matcher's transition even if one is
            // also keyed by the input itself. The indexer throws KeyNotFoundException when nothing
            // fits, so callers check HasTransition first, as StateMachine.Handle does.
            foreach (AbstractMatcher matcher in _matchers) {
                if (matcher.IsMatch(input)) {
                    key = matcher.Code;
                    break;
                }
            }

            return _transitions[key];
        }

        public void AddTransition(Transition trans)
        {
            // A transition with the same code replaces the earlier one, and null is ignored.
            if (trans != null)
                _transitions[trans.EventCode.ToUpper()] = trans;
        }

        public void RemoveTransition(string code)
        {
            code = code.ToUpper();
            if (_transitions.ContainsKey(code)) {
                _transitions.Remove(code);
            }
        }
        
        public void AddMatcher(AbstractMatcher matcher)
        {
            // A matcher already in the list, by Equals, is not added twice.
            if (!_matchers.Contains(matcher))
                _matchers.Add(matcher);
        }

        public void RemoveMatcher(AbstractMatcher matcher)
        {
            if (_matchers.Contains(matcher))
                _matchers.Remove(matcher);
        }
    }

	/// <summary>
    /// Defines a calculator state machine,
    /// which always holds an error state.
    /// </summary>
    public class StateMachine
    {
        private const string ERROR_STATE = "Error State";
        private Dictionary<string, State> _states = new Dictionary<string, State>();

        private State _currentState;
        private State _errorState;

        public State CurrentState
        {
        	get { return _currentState;}
        	set {_currentState = value;}
        }

        public State ErrorState
        {
            get { return _errorState; }
            set { _errorState = value; }
        }

        /// <summary>
        /// The error state is only created here and never added to _states, so GetState cannot find
        /// it by name.
        /// </summary>
        public StateMachine()
        {
            //Create "error" exit state
            ErrorState = CreateState(ERROR_STATE);
        }
        
        public State GetState(string name)
        {
            // Throws KeyNotFoundException for a name that was never added.
            return _states[name];
        }
        
        public State CreateState(string name)
        {
            // The new state is not registered: AddState is needed before GetState can return it.
            return new State(name);
        }

        public void AddState(State state)
        {
            // Dictionary.Add throws ArgumentException when a state with the same name is already
            // present.
            _states.Add(state.Name, state);
        }
        
        public void RemoveState(State state)
        {
            if (_states.ContainsKey(state.Name))
                _states.Remove(state.Name);
        }

        public void RemoveState(string stateName)
        {
            if(_states.ContainsKey(stateName))
                _states.Remove(stateName);
        }

        public void Handle(string code)
        {
            // CurrentState must be set before the first call.
            if (CurrentState.HasTransition(code)) {
                //Get the transition
                Transition transition = CurrentState.GetTransition(code);
                //Execute the actions
                IList<ICalculatorAction> actions = transition.Actions;
                foreach (ICalculatorAction action in actions) {
                    // Each action gets the input as passed in, not upper-cased.
                    action.Execute(code);
                }
                //Move the state machine
                CurrentState = transition.TargetState;
            }
        }
    }

	/// <summary>
    /// Defines a calculator transition,
    /// </summary>
    public class Transition
    {
        private IList<ICalculatorAction> _actions = new List<ICalculatorAction>();
        
        private State _target;
        private string _eventCode;

        public Transition(State target, string trigger)
        {
            _target = target;
            // The trigger is stored as given, but EventCode always returns it upper-cased.
            _eventCode = trigger;
        }

        public Transition(State target, string trigger, ICalculatorAction action):this(target, trigger)
        {
            AddAction(action);
        }

        public Transition(State target, string trigger, IList<ICalculatorAction> actions)
            : this(target, trigger)
        {
            AddAction(actions);
        }
        
        public State TargetState
        {
            get { return _target; }
            set { _target = value; }
        }

        public string EventCode
        {
            get { return _eventCode.ToUpper(); }
            set { _eventCode = value.ToUpper(); }
        }
        
        public IList<ICalculatorAction> Actions
        {
            get { return _actions; }
            // Setting Actions replaces the whole list, so the transition then shares the caller's
            // list.
            set { _actions = value; }
        }

        public void AddAction(ICalculatorAction action)
        {
            _actions.Add(action);
        }

        public void AddAction(IList<ICalculatorAction> actions)
        {
            // Copies each action into this transition's own list, so later changes to the passed
            // list have no effect here.
            foreach (ICalculatorAction action in actions) {
                _actions.Add(action);
            }
        }

        public void RemoveAction(ICalculatorAction action)
        {
            if (_actions.Contains(action))
                _actions.Remove(action);
        }
        
    }
}
