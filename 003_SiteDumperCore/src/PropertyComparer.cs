/*
 * Compares two objects of type T by reading, through reflection, the property named by a
 * PropertyDescriptor, so a bound list can be sorted on any column. It orders by CompareTo, then
 * equality, then string text, and flips the sign of the result for descending order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace SiteDumperCore
{
    public class PropertyComparer<T> : IComparer<T>
    {
        private PropertyDescriptor _property;
        private ListSortDirection _direction;

        public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
        {
            _property = property;
            _direction = direction;
        }

        #region IComparer<T> Members

        /// <summary>
        /// The property is looked up by name on each object's runtime type at every comparison, not
        /// only once from the descriptor.
        /// </summary>
        public int Compare(T xWord, T yWord)
        {
            object xValue = GetPropertyValue(xWord, _property.Name);
            object yValue = GetPropertyValue(yWord, _property.Name);

            if (_direction == ListSortDirection.Ascending)
            {
                return CompareAscending(xValue, yValue);
            }
            else
            {
                return CompareDescending(xValue, yValue);
            }
        }

        public bool Equals(T xWord, T yWord)
        {
            return xWord.Equals(yWord);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }

        #endregion

        private int CompareAscending(object xValue, object yValue)
        {
            int result;
            // Null comes first. Otherwise uses the value's own ordering. If the value is not
            // IComparable, equal values give 0, and any other pair is ordered by comparing their
            // ToString() text.
            if (xValue == null)
                result = yValue == null ? 0 : -1;
            else if (yValue == null)
                result = 1;
            else if (xValue is IComparable)
                result = ((IComparable)xValue).CompareTo(yValue);
            else if (xValue.Equals(yValue))
                result = 0;
            else
                result = xValue.ToString().CompareTo(yValue.ToString());
            return result;
        }

        private int CompareDescending(object xValue, object yValue)
        {
            // Negates the ascending result. For example, the ints 3 and 5 give a negative result
            // in ascending order and a positive one here.
            return CompareAscending(xValue, yValue) * -1;
        }

        private object GetPropertyValue(T value, string property)
        {
            PropertyInfo propertyInfo = value.GetType().GetProperty(property);
            return propertyInfo.GetValue(value, null);
        }
    }
}
