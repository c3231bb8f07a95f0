/*
 * Holds one attribute test of a filter: an attribute name, a comparison value and an operator.
 * Matches fails when the feature neither has the attribute nor treats the name as a special
 * category. Otherwise it applies the operator to the attribute's text.
 */
using System;
using EvviRex.Interfaces;
using EvviRex.Utils;

namespace EvviRex.scenProc
{
    class FilterRule
    {
        public FilterRule()
        {
        }

        public String Attribute
        {
            get;
            set;
        }

        public String Value
        {
            get;
            set;
        }

        public FilterOperator Operator
        {
            get;
            set;
        }

       public Boolean Matches(BaseFeature feat)
        {
            if (feat.HasAttribute(Attribute) || feat.IsSpecialCategory(Attribute))
            {
                string val = feat.GetAttribute(Attribute);
                if (Operator == FilterOperator.Equal)
                {
                    // if ends with *: compare everything before the *
                    if (Value.EndsWith("*"))
                    {
                        // A trailing star turns the test into a prefix match: "AB*" accepts "AB"
                        // and "ABC" but not "A".
                        if (!val.StartsWith(Value.Substring(0, Value.Length - 1)))
                            return false;
                    }
                    else
                    {
                        if (val != Value)
                            return false;
                    }
                }
                else if (Operator == FilterOperator.NotEqual)
                {
                    // if ends with *: compare everything before the *
                    if (Value.EndsWith("*"))
                    {
                        // NotEqual is the exact inverse: "AB*" rejects every value that starts
                        // with "AB".
                        if (val.StartsWith(Value.Substring(0, Value.Length - 1)))
                            return false;
                    }
                    else
                    {
                        if (val == Value)
                            return false;
                    }
                }
                else if (Operator == FilterOperator.Greater)
                {
                    double filterValue = Converter.ToDouble(Value);
                    double actValue = Converter.ToDouble(val);
                    // Both numeric comparisons are inclusive: with a filter value of 10, an actual
                    // value of 10 passes both Greater and Smaller.
                    if (actValue < filterValue)
                        return false;
                }
                else if (Operator == FilterOperator.Smaller)
                {
                    double filterValue = Converter.ToDouble(Value);
                    double actValue = Converter.ToDouble(val);
                    if (actValue > filterValue)
                        return false;
                }
                // An operator other than the four handled here falls through, so any feature that
                // has the attribute matches.
                return true;
            }
            return false;
        }
    }
}
