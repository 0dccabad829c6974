// Stand-in for Rewired: the Input Manager's actions and players (declared by the start through ReInput.Initialize),
// and custom controllers whose values feed a player's actions while they are enabled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public enum InputActionType { Axis, Button }

    public class InputAction
    {
        public int id { get; init; }
        public string name { get; init; }
        public InputActionType type { get; init; }
        public int categoryId { get; init; }
    }

    public class CustomController
    {
        private readonly Dictionary<int, float> values = new Dictionary<int, float>();

        public bool enabled { get; set; }

        /// <summary>
        /// The number is used as an action id here; Rewired's SetAxisValue takes a controller
        /// element index, which its controller maps turn into actions.
        /// </summary>
        public void SetAxisValue(int actionId, float value)
        {
            values[actionId] = value;
        }

        public void SetButtonValue(int actionId, bool value)
        {
            values[actionId] = value ? 1f : 0f;
        }

        internal float GetValue(int actionId)
        {
            return enabled ? values.GetValueOrDefault(actionId) : 0f;
        }
    }

    public class Player
    {
        private readonly List<CustomController> controllers = new List<CustomController>();

        public string name { get; internal set; }

        public void AddController(CustomController controller)
        {
            controllers.Add(controller);
        }

        public float GetAxis(int actionId)
        {
            return controllers.Select(c => c.GetValue(actionId)).OrderByDescending(Math.Abs).FirstOrDefault();
        }

        public bool GetButton(int actionId)
        {
            return GetAxis(actionId) != 0f;
        }
    }

    public class PlayerHelper
    {
        internal readonly List<Player> all = new List<Player>();

        public Player GetPlayer(string name)
        {
            return all.First(player => player.name == name);
        }
    }

    public class MappingHelper
    {
        public IList<InputAction> Actions { get; internal set; }
    }

    public static class ReInput
    {
        public static PlayerHelper players { get; private set; }
        public static MappingHelper mapping { get; private set; }

        public static void Initialize(IList<InputAction> actions, params string[] playerNames)
        {
            players = new PlayerHelper();
            players.all.AddRange(playerNames.Select(name => new Player { name = name }));
            mapping = new MappingHelper { Actions = actions };
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ActionIdPropertyAttribute : Attribute
    {
        /// <summary>
        /// The type is ignored here; in Rewired it makes the inspector show the field as a list of
        /// that class's action ids.
        /// </summary>
        public ActionIdPropertyAttribute(Type type)
        {
        }
    }
}
