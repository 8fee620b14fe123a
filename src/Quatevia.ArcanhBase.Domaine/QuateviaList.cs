/*
 * Extends BindingList with conversion to a typed List and with sorting on a single property for
 * data-bound controls. ApplySortCore records the property and direction, sorts the underlying item
 * list in place and raises a Reset notification. RemoveSortCore only clears the recorded state and
 * leaves the items in their sorted order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quatevia.ArcanhBase.Domaine
{
    public class QuateviaList<T> : BindingList<T>
    {
        public List<TOutput> Convertir<TOutput>(Converter<T, TOutput> converter)
        {
            // Casts Items to List<T>, which is the list BindingList creates with the parameterless
            // constructor. ConvertAll returns a new list, so the binding list itself is left
            // unchanged.
            return (Items as List<T>).ConvertAll(converter);
        }

        #region Sorting
        
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }



        // Remove the current sort.
        protected override void RemoveSortCore()
        {
            _isSorted = false;
            _sortDirection = ListSortDirection.Ascending;
            _sortProperty = null;
        }



        // Sort the items if overridden in a derived class
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            _sortProperty = prop;
            _sortDirection = direction;

            // With no property, or no List<T> underneath, the sort returns early after recording
            // its arguments and leaves IsSortedCore as it was.
            if (_sortProperty == null)
            {
                return;
            }

            List<T> list = Items as List<T>;
            if (list == null)
            {
                return;
            }

            // default comparer
            list.Sort(
                 delegate(T lhs, T rhs)
                 {
                     // A null item or a null property value sorts before any value in ascending
                     // order. Example: the values null, 3, 1 give null, 1, 3 ascending and 3, 1,
                     // null descending.
                     object lhsValue = lhs == null ? null : _sortProperty.GetValue(lhs);
                     object rhsValue = rhs == null ? null : _sortProperty.GetValue(rhs);
                     int result = 0;
                     if (lhsValue == null)
                     {
                         result = rhsValue == null ? 0 : -1;
                     }
                     else if (rhsValue == null)
                     {
                         result = 1;
                     } 
                     // then, check if type of lhs implements IComparable...
                     else if (lhsValue is IComparable)
                     {
                         result = ((IComparable)lhsValue).CompareTo(rhsValue);
                     } 
                     // finally at least check, for equality...
                     else if (!lhsValue.Equals(rhsValue))
                     {
                         result = lhsValue.ToString().CompareTo(rhsValue.ToString());
                     }

                     if (_sortDirection == ListSortDirection.Descending)
                     {
                         result = -result;
                     }
                     return result;
                 });
            _isSorted = true;
            // Reset tells bound controls to reread the whole list, since List.Sort moves items
            // without raising a change event for each item.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        #endregion
    }
}
