/*
 * Checks that DlgConfirm wires its yes and no buttons, found under its own object, to OnYesAction
 * and OnNoAction. A second dialog with identically named buttons is created first, so a scene-wide
 * lookup by name could pick the wrong buttons and fail the test.
 */
using ObsaVia.FiveChess;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.FiveChess
{
    public class DlgConfirmTests
    {
        static GameObject Dialog()
        {
            GameObject root = new GameObject("Confirm");
            foreach (string name in new[] { "ConfirmYesButton", "ConfirmNoButton" })
            {
                GameObject button = new GameObject(name);
                button.transform.SetParent(root.transform);
                button.AddComponent<Button>();
            }
            return root;
        }

        [Fact]
        public void Buttons_AnswerThroughTheirOwnDialog()
        {
            GameObject other = Dialog();
            DlgConfirm confirm = Dialog().AddComponent<DlgConfirm>();
            string answer = null;
            confirm.OnYesAction = () => answer = "yes";
            confirm.OnNoAction = () => answer = "no";

            // Children are returned in creation order, so index 0 is the yes button and 1 the no
            // button.
            confirm.GetComponentsInChildren<Button>()[1].onClick.Invoke();
            Assert.Equal("no", answer);
            confirm.GetComponentsInChildren<Button>()[0].onClick.Invoke();
            Assert.Equal("yes", answer);
            Object.Destroy(other);
            Object.Destroy(confirm.gameObject);
        }
    }
}
