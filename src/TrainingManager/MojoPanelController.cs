/*
 * Shows the first script of a route in a single tab and checks that brackets and quotes in the
 * tabs are balanced.
 */
using System.Collections.Generic;
using System.Linq;
using RouteCreator;
using TMPro;
using UnityEngine;

namespace TrainingManager {
  public class MojoPanelController : MonoBehaviour {
    [SerializeField] TMP_InputField scriptTab;

    [SerializeField] TextMeshProUGUI validationText;

    public Dictionary<string, TMP_InputField> getTabs { get; } = new Dictionary<string, TMP_InputField>();

    public void ReadScripts(List<MojoScript> scripts) {
      MojoScript script = scripts.FirstOrDefault();
      getTabs.Clear();
      // With no scripts the tab is keyed "New script" and left empty; only the first script is
      // ever shown.
      getTabs[script?.FileName ?? "New script"] = scriptTab;
      scriptTab.text = script?.Code ?? "";
    }

    public void ValidateScriptsInTabs() {
      validationText.text = string.Join("\n", getTabs.Select(tab => $"{tab.Key}: {(IsCodeOk(tab.Value.text) ? "OK" : "brackets or quotes not closed")}"));
    }

    public bool IsScriptsCodeOk() {
      return getTabs.Values.All(tab => IsCodeOk(tab.text));
    }

    /// <summary>
    /// Brackets are matched with a stack; inside quotes nothing is checked until the same quote
    /// character returns, and there are no escapes. say("a)") passes, while (] and an unclosed "a
    /// fail.
    /// </summary>
    private static bool IsCodeOk(string code) {
      var open = new Stack<char>();
      char quote = '\0';
      foreach (char c in code) {
        if (quote != '\0') {
          quote = c == quote ? '\0' : quote;
        } else if (c == '"' || c == '\'') {
          quote = c;
        } else if ("([{".Contains(c)) {
          open.Push(c);
        } else if (")]}".Contains(c) && (open.Count == 0 || "([{".IndexOf(open.Pop()) != ")]}".IndexOf(c))) {
          return false;
        }
      }
      return open.Count == 0 && quote == '\0';
    }
  }
}
