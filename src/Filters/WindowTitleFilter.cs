using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AXExtension.Filters
{
    /// <summary>
    /// Represents a filter that finds the window based on only the letters in the title.
    /// </summary>
    /// <remarks>
    /// The UIA manager fails to treat numbers differently when putting them into query strings,
    /// thereby querying for a window by "CG7865ND" actually being "CG??ND" as the manager interprets the six digits as
    /// at most six characters, but doesnt necessarily interpret them how you want.
    /// This filter assures that only letters are considered in the title.
    /// </remarks>
    class WindowTitleFilter : Filter
    {
        public WindowTitleFilter() : base()
        {
            Require((stack) =>
                !string.IsNullOrEmpty(stack.Peek().UIElement.TopLevelElement.Name));

        }

        protected override void Run(IUITestActionStack stack)
        {
            var action = stack.Peek();

            // The title's Name condition is replaced by one Contains condition per letter
            // fragment. The non-Name property conditions are kept.
            List<IQueryCondition> newConditions = new List<IQueryCondition>(
                LetterFragments(action.UIElement.TopLevelElement.Name)
                .Select(s => new PropertyCondition("Name", s, PropertyConditionOperator.Contains)));
            // A top-level condition that is not an AndCondition is taken as the only condition.
            var topCondition = action.UIElement.TopLevelElement.QueryId.Condition;
            foreach(var condition in topCondition is AndCondition ? (topCondition as AndCondition).Conditions : new[] { topCondition })
            {
                if(condition is PropertyCondition && (condition as PropertyCondition).PropertyName != "Name")
                {
                    newConditions.Add(condition);
                }
            }
            action.UIElement.TopLevelElement.QueryId.Condition = new AndCondition(newConditions.ToArray());
        }

        /// <summary>
        /// Splits the title at any character that is neither a letter nor whitespace, and drops
        /// everything in parentheses. For example, "Sales order (1) CG12" gives ["Sales order ",
        /// " CG"].
        /// </summary>
        IEnumerable<string> LetterFragments(string str)
        {
            if(str == null)
                return new string[0];
            List<string> strings = new List<string>();
            List<int> indices = new List<int>();
            indices.Add(-1);
            bool inParens = false;
            for(int i = 0; i < str.Length; i++)
            {
                if(str[i] == '(')
                {
                    inParens = true;
                }
                // Parentheses are cut points themselves, since the '(' sets the flag before the
                // check and the ')' clears it after.
                if(inParens || (!Char.IsLetter(str[i]) && !Char.IsWhiteSpace(str[i])))
                {
                    indices.Add(i);
                }
                if(str[i] == ')')
                {
                    inParens = false;
                }
            }
            indices.Add(str.Length);
            for(int i = 1; i < indices.Count; i++)
            {
                int left = indices[i - 1] + 1;
                int right = indices[i];
                int length = right - left;
                // Only segments of at least two characters are kept, so single letters and empty
                // gaps are dropped.
                if(length > 1)
                {
                    strings.Add(str.Substring(left, length));
                }
            }
            return strings;
        }
    }
}
