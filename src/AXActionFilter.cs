/*
 * Plugs the set of action-stack fixes into Coded UI recording as a unary action filter. Each time
 * the recorder calls ProcessRule, the action stack goes to one shared FilterGroup, which runs its
 * filters in the listed order. Each filter checks its own conditions and may rewrite, pop or push
 * actions in place. Order matters because every filter sees the stack as the ones before it left
 * it.
 */
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using AXExtension.Filters;

namespace AXExtension
{
    /// <summary>
    /// Fixes the upgrade of older controls by modifying the older functions.
    /// </summary>
    class AXActionFilter : UITestActionFilter
    {
        /// <summary>
        /// Static, so one group is created and shared by every instance; the argument order is the
        /// order Filter.Run visits the filters, with RemoveRedundancyFilter first.
        /// </summary>
        static FilterGroup group = new FilterGroup(new RemoveRedundancyFilter(),
                new SegmentedEntryFilter(),
                new NavigationPaneFilter(),
                new GridFilter(),
                new DropdownUncachingFilter(),
                new WindowTitleFilter());

        public override bool ApplyTimeout
        {
            get 
            { 
                return true; 
            }
        }

        public override UITestActionFilterCategory Category
        {
            get 
            { 
                return (UITestActionFilterCategory)500; 
            }
        }

        public override bool Enabled
        {
            get 
            { 
                return true; 
            }
        }

        public override UITestActionFilterType FilterType
        {
            get 
            { 
                return UITestActionFilterType.Unary; 
            }
        }

        public override string Group
        {
            get 
            { 
                return "AXActionFilters"; 
            }
        }

        public override string Name
        {
            get 
            { 
                return "AXActionFilter"; 
            }
        }

        public override bool ProcessRule(IUITestActionStack actionStack)
        {
            // All changes are made to the stack by the filters themselves; the filter always
            // returns false, whatever they did.
            group.Run(actionStack);
            return false;
        }
    }
}
