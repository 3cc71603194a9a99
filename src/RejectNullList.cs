using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// This class is a list of diff properties.
    /// It throws away the null elements.
    /// </summary>
    public class RejectNullList : IList<IDiffProperty>
    {
        /// <summary>
        /// Every mutating member below skips null items, so the inner list never holds a null.
        /// </summary>
        private readonly List<IDiffProperty> _innerList = new List<IDiffProperty>();


        /// <summary>
        /// Gets or sets the <see cref="IDiffProperty"/> element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <returns>The element at the specified index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>index</para>
        /// is not a valid index in the
        /// <see cref="System.Collections.Generic.List{T}"/>
        /// .
        /// </exception>
        public IDiffProperty this[int index]
        {
            get { return _innerList[index]; }
            set
            {
                // Assigning null at an index is silently ignored and leaves the existing element
                // in place, so it does not throw.
                if (value != null)
                {
                    _innerList[index] = value;
                }
            }
        }

        /// <summary>
        /// Gets the number of elements actually contained in the <see cref="System.Collections.Generic.List{T}"/>.
        /// </summary>
        public int Count
        {
            // This calls the LINQ Count extension, which on a List returns its Count property
            // directly.
            get { return _innerList.Count(); }
        }

        /// <summary>
        /// Indicates whether the implementing object is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Inserts an item to the <see cref="System.Collections.Generic.IList{T}"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The item to insert into the <see cref="System.Collections.Generic.IList{T}"/>.</param>
        public void Insert(int index, IDiffProperty item)
        {
            // Inserting null does nothing, so the indexes of the later items do not shift.
            if (item != null)
            {
                _innerList.Insert(index, item);
            }
        }

        /// <summary>
        /// Adds an item to the <see cref="System.Collections.Generic.ICollection{T}"/>.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="System.Collections.Generic.ICollection{T}"/>.</param>
        public void Add(IDiffProperty item)
        {
            // Adding null does nothing, so Count does not grow.
            if (item != null)
            {
                _innerList.Add(item);
            }
        }



        /// <summary>
        /// Gets an enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<IDiffProperty> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Removes all items from the <see cref="System.Collections.Generic.ICollection{T}"/>.
        /// </summary>
        public void Clear()
        {
            _innerList.Clear();
        }

        /// <summary>
        /// Determines whether the <see cref="System.Collections.Generic.ICollection{T}"/> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="System.Collections.Generic.ICollection{T}"/>.</param>
        /// <returns>
        /// true if <paramref name="item"/> is found in the
        /// <see cref="System.Collections.Generic.ICollection{T}"/>
        /// ; otherwise, false.
        /// </returns>
        public bool Contains(IDiffProperty item)
        {
            return _innerList.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the <see cref="System.Collections.Generic.ICollection{T}"/> to an
        /// <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional
        /// <see cref="T:System.Array"/>
        /// that is the destination of the elements copied from
        /// <see cref="System.Collections.Generic.ICollection{T}"/>
        /// . The
        /// <see cref="T:System.Array"/>
        /// must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array"/> at which copying begins.</param>
        public void CopyTo(IDiffProperty[] array, int arrayIndex)
        {
            _innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="System.Collections.Generic.ICollection{T}"/>.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="System.Collections.Generic.ICollection{T}"/>.</param>
        /// <returns>
        /// true if <paramref name="item"/> was successfully removed from the
        /// <see cref="System.Collections.Generic.ICollection{T}"/>
        /// ; otherwise, false. This method also returns false if
        /// <paramref name="item"/>
        /// is not found in the original
        /// <see cref="System.Collections.Generic.ICollection{T}"/>
        /// .
        /// </returns>
        public bool Remove(IDiffProperty item)
        {
            return _innerList.Remove(item);
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="System.Collections.Generic.IList{T}"/>.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="System.Collections.Generic.IList{T}"/>.</param>
        /// <returns>The index of <paramref name="item"/> if found in the list; otherwise, -1.</returns>
        public int IndexOf(IDiffProperty item)
        {
            return _innerList.IndexOf(item);
        }

        /// <summary>
        /// Removes the <see cref="System.Collections.Generic.IList{T}"/> item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            _innerList.RemoveAt(index);
        }
    }
}
