/*
 * Feeds input into a named Rewired player through a custom controller, letting code set axis and
 * button values for actions; the action id constants here are shared with the scene setup and the
 * ignition component.
 */
using Rewired;
using UnityEngine;
using Zenject;

namespace StatesLibrary.ImplementationAchlys
{
    public static class RewiredActions
    {
        public const int HandBrake = 0;
        public const int Neutral = 1;
        public const int Dashboard = 2;
        public const int Battery1 = 3;
        public const int Battery2 = 4;
        public const int Ignition = 5;
    }

    public class OnGUIControllerForRewired : MonoBehaviour
    {
        public static OnGUIControllerForRewired Instance { get; private set; }

        #region Zenject
        [Inject(Id = "InputPlayerName")]
        private string inputPlayerName;
        #endregion

        private readonly CustomController controller = new CustomController();

        /// <summary>
        /// Runs after field injection, so inputPlayerName is set when the controller is added;
        /// Instance refers to the last injected object.
        /// </summary>
        [Inject]
        private void Initialize()
        {
            Instance = this;
            ReInput.players.GetPlayer(inputPlayerName).AddController(controller);
        }

        public void EnableGetInputs(bool enable)
        {
            controller.enabled = enable;
        }

        public void SetAction(InputAction action, float value)
        {
            // The axis and button overloads are chosen by the value's type; both use only
            // action.id.
            controller.SetAxisValue(action.id, value);
        }

        public void SetAction(InputAction action, bool value)
        {
            controller.SetButtonValue(action.id, value);
        }
    }
}
