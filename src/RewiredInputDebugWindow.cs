/*
 * Debug window that lists every Rewired action, split into an axis panel and a button panel, with
 * each action's current value. Values come either straight from the Rewired player named by the
 * injected id or from the injected input service, as chosen by a selection grid. An action picked
 * with Edit Value gets an editor (a slider from -1 to 1 for axes, a toggle for buttons), and its
 * value goes to OnGUIControllerForRewired every frame. DoStart loads the actions, places the
 * panels side by side and turns that controller's inputs on; DoEnd turns them off and clears the
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using GarralioZen.Services;
using UnityEngine;
using Zenject;
using Rewired;
using StatesLibrary.ImplementationAchlys;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class RewiredInputDebugWindow : BaseWindow
    {
        #region Zenject

        [Inject]
        private IInputService _inputService;
        
        [Inject(Id="InputPlayerName")]
        private string inputPlayerName;

        #endregion
        
        #region private variables

        private Vector2 scroll = Vector2.zero;
        private Vector2 scrollPositionAxis = Vector2.zero;
        private Vector2 scrollPositionButtons = Vector2.zero;

        /// <summary>
        /// Panel rectangles; only axisScreen keeps its position, and DoStart lines the other two up
        /// to its right.
        /// </summary>
        private Rect axisScreen = new Rect(0, 100, 350, 500);
        private Rect buttonsScreen = new Rect(0, 300, 500, 500);
        private Rect gridScreen = new Rect(0, 0, 500, 200);

        private Rewired.Player player;
        private List<InputAction> axis;
        private List<InputAction> buttons;

        /// <summary>
        /// Chooses the source of the shown values: Rewired reads the player directly, InputService
        /// reads through the injected service.
        /// </summary>
        private enum SelectionGrid { Rewired, InputService }
        private SelectionGrid selectionGrid;

        [ActionIdProperty(typeof(RewiredActions))]
        private List<int> idsAlwaysTrue;
        private List<InputAction> actionsAlwaysTrue;

        private string axisSearch;
        private string buttonSearch;

        /// <summary>
        /// The one action whose editor is open, or null when none.
        /// </summary>
        private InputAction _currentModifiedAction;

        #endregion

        protected override Vector2 WindowSize()
        {
            return new Vector2(1500, 800);
        }
        
        protected override void DoStart()
        {
            axisSearch = string.Empty;
            buttonSearch = string.Empty;
            
            player = ReInput.players.GetPlayer(inputPlayerName);

            axis = GetActionsByType(InputActionType.Axis);
            buttons = GetActionsByType(InputActionType.Button);

            // Order matters, because the grid is placed from the already moved buttonsScreen. For
            // example, axis at x 0, width 350 puts the buttons panel at x 370, y 100, width 350,
            // then the grid at x 740, y 100, width 350.
            CalculateRectAtTheRight(axisScreen, ref buttonsScreen, 20);
            CalculateRectAtTheRight(buttonsScreen, ref gridScreen, 20);

            OnGUIControllerForRewired.Instance.EnableGetInputs(true);
        }

        protected override void DoEnd()
        {
            base.DoEnd();
            
            // Turns off the input feed that DoStart turned on.
            OnGUIControllerForRewired.Instance.EnableGetInputs(false);

            _currentModifiedAction = null;
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            PrintRewiredWindow();
            GUILayout.EndScrollView();
        }

        private void PrintRewiredWindow()
        {
            // The grid index is cast back to the enum, so the labels must follow the enum order: 0
            // is Rewired, 1 is InputService.
            selectionGrid = (SelectionGrid)GUI.SelectionGrid(gridScreen, (int)selectionGrid, new string[] { "Rewired Raw", "InputService" }, 1);
            
            DrawWindow(ref scrollPositionAxis, ref axisSearch, axis, axisScreen, "Axis");
            DrawWindow(ref scrollPositionButtons, ref buttonSearch, buttons, buttonsScreen, "Buttons");
        }

        private void DrawWindow(ref Vector2 scrollPosition, ref string stringSearch, List<InputAction> actionList, Rect screenRect, string windowName)
        {
            GUI.backgroundColor = Color.white;

            GUILayout.BeginArea(screenRect, windowName, GUI.skin.GetStyle("Box"));

            GUILayout.Space(20);

            scrollPosition = GUILayout.BeginScrollView(scrollPosition);

            // The ref parameter is copied to a local because a lambda cannot capture a ref
            // parameter.
            string search = stringSearch;
            actionList.ForEach(action => DrawInput(action, search));

            screenRect.height = GUILayoutUtility.GetLastRect().yMax + 40;
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
        
        private void DrawInput(InputAction inputAction, string search = null)
        {
            if (inputAction.type == InputActionType.Axis)
            {
                float value = GetAxis(inputAction.id);

                GUILayout.BeginHorizontal();

                if (GUILayout.Button("Edit Value"))
                {
                    _currentModifiedAction = inputAction;
                }

                GUILayout.Label(inputAction.name + ": " + value.ToString("f2"));

                // While this axis is selected its slider value is sent every frame, so the
                // injected value holds until OK clears the selection.
                if (inputAction == _currentModifiedAction)
                {
                    value = GUILayout.HorizontalSlider(value, -1.0f, 1.0f);
                    
                    OnGUIControllerForRewired.Instance.SetAction(inputAction, value);

                    if (GUILayout.Button("OK"))
                    {
                        _currentModifiedAction = null;
                    }
                }
                
                GUILayout.EndHorizontal();
            }
            else if (inputAction.type == InputActionType.Button)
            {
                bool value = GetButton(inputAction.id);
                if (GUILayout.Button("Edit Value"))
                {
                    _currentModifiedAction = inputAction;
                }

                // Buttons have no OK; the toggle stays active until Edit Value is pressed on
                // another action or DoEnd clears the selection.
                if (inputAction == _currentModifiedAction)
                {
                    value = GUILayout.Toggle(value, inputAction.name);

                    OnGUIControllerForRewired.Instance.SetAction(inputAction, value);
                }
                else
                {
                    GUILayout.Label(inputAction.name + ": " + value.ToString());
                }
            }
            
            GUI.color = Color.white;
        }

        void CalculateRectAtTheRight(Rect original, ref Rect target, float horizontalOffset)
        {
            target.x = original.x + original.width + horizontalOffset;
            target.width = original.width;
            target.y = original.y;
        }

        List<InputAction> GetActionsByType(InputActionType actionType)
        {
            // Sorted by category id, then by name in descending order within each category.
            return ReInput.mapping.Actions
                .Where(inputAction => inputAction.type == actionType)
                .OrderBy(inputAction => inputAction.categoryId)
                .ThenByDescending(inputAction => inputAction.name)
                .ToList();
        }

        float GetAxis(int id)
        {
            if (selectionGrid == SelectionGrid.Rewired)
            {
                return player.GetAxis(id);
            }

            return _inputService.GetAxis(id);
        }

        bool GetButton(int id)
        {
            if (selectionGrid == SelectionGrid.Rewired)
            {
                return player.GetButton(id);
            }

            return _inputService.GetButton(id);
        }

        /// <summary>
        /// Resolves each id in idsAlwaysTrue against the button list; List.Find gives null for an
        /// id with no matching button.
        /// </summary>
        void GetButtonsToTrue()
        {
            actionsAlwaysTrue = new List<InputAction>();

            foreach (int id in idsAlwaysTrue)
            {
                actionsAlwaysTrue.Add(FindById(id));
            }
        }

        InputAction FindById(int id)
        {
            return buttons.Find(ia => ia.id == id);
        }
    }
}
