/*
 * Reads axis and button values of actions for one named Rewired player.
 */
using Rewired;

namespace GarralioZen.Services
{
    public interface IInputService
    {
        float GetAxis(int actionId);
        bool GetButton(int actionId);
    }

    public class InputService : IInputService
    {
        private readonly string inputPlayerName;

        public InputService(string inputPlayerName)
        {
            this.inputPlayerName = inputPlayerName;
        }

        public float GetAxis(int actionId)
        {
            // The player is looked up by name on every call, so the name must match a player known
            // to ReInput, such as "Player0" in the scene.
            return ReInput.players.GetPlayer(inputPlayerName).GetAxis(actionId);
        }

        public bool GetButton(int actionId)
        {
            return ReInput.players.GetPlayer(inputPlayerName).GetButton(actionId);
        }
    }
}
