// Stand-in for the UI test framework's recorded actions and their stack, written from the
// plug-in's calls. The real framework is not on this machine.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UITest.Extension;

namespace Microsoft.VisualStudio.TestTools.UITest.Common
{
    public abstract class UITestAction
    {
        protected UITestAction(IUITechnologyElement element)
        {
            UIElement = element;
        }

        public abstract string ActionName { get; }

        public IUITechnologyElement UIElement { get; private set; }
    }

    public enum MouseActionType { Click, ButtonDown, Drag, WheelRotate }

    public class MouseAction : UITestAction
    {
        MouseButtons button;
        MouseActionType actionType;

        public MouseAction(IUITechnologyElement element, MouseButtons button, MouseActionType actionType) : base(element)
        {
            this.button = button;
            this.actionType = actionType;
        }

        /// <summary>
        /// The button and the type, as "Left Click"; the type alone when no button is held.
        /// </summary>
        public override string ActionName
        {
            get { return button == MouseButtons.None ? actionType.ToString() : button + " " + actionType; }
        }

        public Point Location { get; set; }
    }

    public class SendKeysAction : UITestAction
    {
        public SendKeysAction() : base(null)
        {
        }

        public SendKeysAction(IUITechnologyElement element) : base(element)
        {
        }

        public override string ActionName
        {
            get { return "SendKeys"; }
        }

        public string Text { get; set; }
    }

    public interface IUITestActionStack
    {
        int Count { get; }
        UITestAction Peek();
        UITestAction Peek(int index);
        UITestAction Pop();
        void Push(UITestAction action);
    }

    /// <summary>
    /// The recorder's stack: Peek() is the newest action, Peek(n) the one n below it.
    /// </summary>
    public class UITestActionStack : IUITestActionStack
    {
        List<UITestAction> actions = new List<UITestAction>();

        public int Count
        {
            get { return actions.Count; }
        }

        public UITestAction Peek()
        {
            return Peek(0);
        }

        public UITestAction Peek(int index)
        {
            return actions[actions.Count - 1 - index];
        }

        public UITestAction Pop()
        {
            var action = Peek();
            actions.RemoveAt(actions.Count - 1);
            return action;
        }

        public void Push(UITestAction action)
        {
            actions.Add(action);
        }
    }
}
