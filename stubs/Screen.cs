// Stand-in for the screen that UI Automation and MSAA read: a desktop root holding plain elements,
// in place of the AX client's real windows, which this machine does not have.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;

namespace StandIn
{
    public class QueryElement : IQueryElement
    {
        public IQueryCondition Condition { get; set; }
        public UITechnologyElement Ancestor { get; set; }
        public string[] SearchConfigurations { get; set; }
    }

    public class ScreenElement : UITechnologyElement
    {
        /// <summary>
        /// The handle that the stand-in user32's GetDesktopWindow returns.
        /// </summary>
        public static readonly ScreenElement Desktop = new ScreenElement(null, "Desktop", "Pane", "#32769", new IntPtr(0x10010));

        static int lastHandle = 0x20000;

        public readonly List<ScreenElement> Children = new List<ScreenElement>();
        string name, controlType, className;
        IQueryElement queryId;
        IntPtr handle;

        public ScreenElement(ScreenElement parent, string name, string controlType, string className = "")
            : this(parent, name, controlType, className, new IntPtr(++lastHandle))
        {
        }

        ScreenElement(ScreenElement parent, string name, string controlType, string className, IntPtr handle)
        {
            Parent = parent;
            this.name = name;
            this.controlType = controlType;
            this.className = className;
            this.handle = handle;
            queryId = new QueryElement
            {
                Condition = new AndCondition(new PropertyCondition("Name", name),
                    new PropertyCondition("ControlType", controlType),
                    new PropertyCondition("ClassName", className)),
                Ancestor = parent == Desktop ? null : parent,
                SearchConfigurations = new string[0]
            };
            if(parent != null)
            {
                parent.Children.Add(this);
            }
        }

        public ScreenElement Parent { get; private set; }

        public bool Focused { get; set; }

        public ScreenElement Find(IntPtr handle)
        {
            if(this.handle == handle)
            {
                return this;
            }
            foreach(var child in Children)
            {
                var found = child.Find(handle);
                if(found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public override void CacheProperties()
        {
        }

        public override int ChildIndex
        {
            get { return Parent == null ? 0 : Parent.Children.IndexOf(this); }
        }

        public override string ClassName
        {
            get { return className; }
        }

        public override string ControlTypeName
        {
            get { return controlType; }
        }

        public override void EnsureVisibleByScrolling(int pointX, int pointY, ref int outpointX, ref int outpointY)
        {
            // This stub throws for scrolling, bounds, clickable points, native control types,
            // right-to-left and programmatic actions, where a UI Automation element answers from
            // the live window, so any filter that calls one of these fails here.
            throw new NotSupportedException();
        }

        public override bool Equals(IUITechnologyElement element)
        {
            return ReferenceEquals(this, element);
        }

        public override string FriendlyName
        {
            get { return name; }
        }

        public override void GetBoundingRectangle(out int left, out int top, out int width, out int height)
        {
            throw new NotSupportedException();
        }

        public override void GetClickablePoint(out int pointX, out int pointY)
        {
            throw new NotSupportedException();
        }

        public override object GetNativeControlType(NativeControlTypeKind nativeControlTypeKind)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads Name, ControlType, ClassName or Value; null for any other property.
        /// </summary>
        public override object GetPropertyValue(string propertyName)
        {
            // This stub reads any public property of this object by reflection, mapping
            // ControlType to ControlTypeName, instead of asking UI Automation for the property.
            var property = GetType().GetProperty(propertyName == "ControlType" ? "ControlTypeName" : propertyName);
            return property == null ? null : property.GetValue(this);
        }

        public override string GetQueryIdForRelatedElement(UITestElementKind relatedElement, object additionalInfo, out int maxDepth)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The requested states that the element is in, or Default when it is in none of them.
        /// </summary>
        public override AccessibleStates GetRequestedState(AccessibleStates requestedState)
        {
            // This stub models focus only, where a UI Automation element reports its real states:
            // asking a focused element for Focused gives Focused, and any other request gives
            // Default.
            var states = requestedState & (Focused ? AccessibleStates.Focused : AccessibleStates.None);
            return states == AccessibleStates.None ? AccessibleStates.Default : states;
        }

        public override bool GetRightToLeftProperty(RightToLeftKind rightToLeftKind)
        {
            throw new NotSupportedException();
        }

        public override int GetScrolledPercentage(ScrollDirection scrollDirection, IUITechnologyElement scrollElement)
        {
            throw new NotSupportedException();
        }

        public override bool InitializeProgrammaticScroll()
        {
            throw new NotSupportedException();
        }

        public override void InvokeProgrammaticAction(ProgrammaticActionOption programmaticActionOption)
        {
            throw new NotSupportedException();
        }

        public override bool IsLeafNode
        {
            get { return Children.Count == 0; }
        }

        public override bool IsPassword
        {
            get { return false; }
        }

        public override bool IsTreeSwitchingRequired
        {
            get { return false; }
        }

        public override string Name
        {
            get { return name; }
        }

        public override object NativeElement
        {
            get { return this; }
        }

        public override IQueryElement QueryId
        {
            get { return queryId; }
        }

        public override void ScrollProgrammatically(ScrollDirection scrollDirection, ScrollAmount scrollAmount)
        {
            throw new NotSupportedException();
        }

        public override void SetFocus()
        {
            Focused = true;
        }

        public override IUITechnologyElement SwitchingElement { get; set; }

        /// <summary>
        /// The recorder records the screen through UI Automation.
        /// </summary>
        public override UITechnologyManager TechnologyManager
        {
            get { return Playback.GetCoreTechnologyManager(TechnologyName); }
        }

        public override string TechnologyName
        {
            get { return "UIA"; }
        }

        /// <summary>
        /// The window that holds this element directly on the desktop.
        /// </summary>
        public override UITechnologyElement TopLevelElement
        {
            get { return Parent == Desktop || Parent == null ? this : Parent.TopLevelElement; }
            set { throw new NotSupportedException(); }
        }

        public override string Value { get; set; }

        public override void WaitForReady()
        {
        }

        public override IntPtr WindowHandle
        {
            get { return handle; }
        }
    }
}
