// Stand-in for the UI test framework's extension API, written from the plug-in's calls: only the
// members that src/ uses or overrides. The real framework is not on this machine.
using System;
using System.Collections;
using System.Windows.Forms;
using StandIn;

namespace Microsoft.VisualStudio.TestTools.UITest.Extension
{
    /// <summary>
    /// Names a plug-in's package class; the recorder looks for it on the plug-in's assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class UITestExtensionPackageAttribute : Attribute
    {
        /// <summary>
        /// In this stub the package name is dropped and only the type is kept, whereas the
        /// framework's attribute also exposes the name as PackageName.
        /// </summary>
        public UITestExtensionPackageAttribute(string packageName, Type packageType)
        {
            PackageType = packageType;
        }

        public Type PackageType { get; private set; }
    }

    public abstract class UITestExtensionPackage
    {
        public abstract string PackageDescription { get; }
        public abstract string PackageName { get; }
        public abstract string PackageVendor { get; }
        public abstract Version PackageVersion { get; }
        public abstract Version VSVersion { get; }
        public abstract void Dispose();
        public abstract object GetService(Type serviceType);
    }

    public enum UITestActionFilterCategory { }

    public enum UITestActionFilterType { Unary }

    public abstract class UITestActionFilter
    {
        public abstract bool ApplyTimeout { get; }
        public abstract UITestActionFilterCategory Category { get; }
        public abstract bool Enabled { get; }
        public abstract UITestActionFilterType FilterType { get; }
        public abstract string Group { get; }
        public abstract string Name { get; }
        public abstract bool ProcessRule(Common.IUITestActionStack actionStack);
    }

    public enum PropertyConditionOperator { EqualTo, Contains }

    public interface IQueryCondition { }

    public class PropertyCondition : IQueryCondition
    {
        public PropertyCondition(string propertyName, object value, PropertyConditionOperator conditionOperator = PropertyConditionOperator.EqualTo)
        {
            PropertyName = propertyName;
            Value = value;
            PropertyOperator = conditionOperator;
        }

        public string PropertyName { get; private set; }

        public object Value { get; private set; }

        public PropertyConditionOperator PropertyOperator { get; private set; }
    }

    public class AndCondition : IQueryCondition
    {
        public AndCondition(params IQueryCondition[] conditions)
        {
            Conditions = conditions;
        }

        public IQueryCondition[] Conditions { get; private set; }
    }

    public interface IQueryElement
    {
        IQueryCondition Condition { get; set; }
        UITechnologyElement Ancestor { get; set; }
        string[] SearchConfigurations { get; set; }
    }

    /// <summary>
    /// Reads the stand-in screen; "UIA" and "MSAA" are two instances of it.
    /// </summary>
    public class UITechnologyManager
    {
        public IUITechnologyElement GetParent(IUITechnologyElement element)
        {
            return ((ScreenElement)element.NativeElement).Parent;
        }

        /// <summary>
        /// Enumerates all the children; the query cookie is the recorder's own and narrows nothing.
        /// </summary>
        public IEnumerator GetChildren(IUITechnologyElement element, object parsedQueryIdCookie)
        {
            return ((ScreenElement)element.NativeElement).Children.ToArray().GetEnumerator();
        }

        public IUITechnologyElement GetElementFromWindowHandle(IntPtr handle)
        {
            return ScreenElement.Desktop.Find(handle);
        }
    }

    public enum NativeControlTypeKind { }
    public enum UITestElementKind { }
    public enum RightToLeftKind { }
    public enum ScrollDirection { }
    public enum ScrollAmount { }
    public enum ProgrammaticActionOption { }

    public interface IUITechnologyElement
    {
        void CacheProperties();
        int ChildIndex { get; }
        string ClassName { get; }
        string ControlTypeName { get; }
        void EnsureVisibleByScrolling(int pointX, int pointY, ref int outpointX, ref int outpointY);
        bool Equals(IUITechnologyElement element);
        string FriendlyName { get; }
        void GetBoundingRectangle(out int left, out int top, out int width, out int height);
        void GetClickablePoint(out int pointX, out int pointY);
        object GetNativeControlType(NativeControlTypeKind nativeControlTypeKind);
        object GetPropertyValue(string propertyName);
        string GetQueryIdForRelatedElement(UITestElementKind relatedElement, object additionalInfo, out int maxDepth);
        AccessibleStates GetRequestedState(AccessibleStates requestedState);
        bool GetRightToLeftProperty(RightToLeftKind rightToLeftKind);
        int GetScrolledPercentage(ScrollDirection scrollDirection, IUITechnologyElement scrollElement);
        bool InitializeProgrammaticScroll();
        void InvokeProgrammaticAction(ProgrammaticActionOption programmaticActionOption);
        bool IsLeafNode { get; }
        bool IsPassword { get; }
        bool IsTreeSwitchingRequired { get; }
        string Name { get; }
        object NativeElement { get; }
        IQueryElement QueryId { get; }
        void ScrollProgrammatically(ScrollDirection scrollDirection, ScrollAmount scrollAmount);
        void SetFocus();
        IUITechnologyElement SwitchingElement { get; set; }
        string TechnologyName { get; }
        UITechnologyElement TopLevelElement { get; }
        string Value { get; set; }
        void WaitForReady();
        IntPtr WindowHandle { get; }
    }

    public abstract class UITechnologyElement : IUITechnologyElement
    {
        public abstract void CacheProperties();
        public abstract int ChildIndex { get; }
        public abstract string ClassName { get; }
        public abstract string ControlTypeName { get; }
        public abstract void EnsureVisibleByScrolling(int pointX, int pointY, ref int outpointX, ref int outpointY);
        public abstract bool Equals(IUITechnologyElement element);
        public abstract string FriendlyName { get; }
        public abstract void GetBoundingRectangle(out int left, out int top, out int width, out int height);
        public abstract void GetClickablePoint(out int pointX, out int pointY);
        public abstract object GetNativeControlType(NativeControlTypeKind nativeControlTypeKind);
        public abstract object GetPropertyValue(string propertyName);
        public abstract string GetQueryIdForRelatedElement(UITestElementKind relatedElement, object additionalInfo, out int maxDepth);
        public abstract AccessibleStates GetRequestedState(AccessibleStates requestedState);
        public abstract bool GetRightToLeftProperty(RightToLeftKind rightToLeftKind);
        public abstract int GetScrolledPercentage(ScrollDirection scrollDirection, IUITechnologyElement scrollElement);
        public abstract bool InitializeProgrammaticScroll();
        public abstract void InvokeProgrammaticAction(ProgrammaticActionOption programmaticActionOption);
        public abstract bool IsLeafNode { get; }
        public abstract bool IsPassword { get; }
        public abstract bool IsTreeSwitchingRequired { get; }
        public abstract string Name { get; }
        public abstract object NativeElement { get; }
        public abstract IQueryElement QueryId { get; }
        public abstract void ScrollProgrammatically(ScrollDirection scrollDirection, ScrollAmount scrollAmount);
        public abstract void SetFocus();
        public abstract IUITechnologyElement SwitchingElement { get; set; }
        public abstract UITechnologyManager TechnologyManager { get; }
        public abstract string TechnologyName { get; }
        public abstract UITechnologyElement TopLevelElement { get; set; }
        public abstract string Value { get; set; }
        public abstract void WaitForReady();
        public abstract IntPtr WindowHandle { get; }
    }
}
