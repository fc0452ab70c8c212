/*
 * Keeps a list of items with a cursor, much like an undo history. Pop and Peek read at the cursor,
 * and Pop only moves the cursor back without removing anything. Push writes to the slot after the
 * cursor and appends only when the cursor is on the last item. Every constructor and mutation ends
 * by calling GenerateItem, which refreshes CurrentItem and PreviousItem from the cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RalmeLia.Data
{
    public class IndexStack<T>
    {
        /// <summary>
        /// Index of the current item, or -1 when there is none. Items after it stay in _items after
        /// Pop and are overwritten by later pushes.
        /// </summary>
        private int _currIndex = 0;
        private readonly IList<T> _items;

        public IndexStack()
        {
            this._items = new List<T>();
            this.Init();
        }

        public IndexStack(IEnumerable<T> collection)
        {
            this._items = new List<T>();
            foreach (var item in collection)
                this._items.Add(item);
            this.Init();
        }

        public IndexStack(int capacity)
        {
            this._items = new List<T>(capacity);
            this.Init();
        }

        public T? CurrentItem { get; private set; }

        public T? PreviousItem { get; private set; }

        private void Init()
        {
            // Starts on the last supplied item, so three items give index 2 and an empty list
            // gives -1.
            this._currIndex = this._items.Count - 1;
            this.GenerateItem();
        }

        protected virtual void GenerateItem()
        {
#pragma warning disable CS8601, CS8603
            // A negative index, such as -1 for the current item or 0 - 1 for the previous item,
            // yields default(T) instead of reading the list.
            this.CurrentItem = this._currIndex >= 0 ? this._items[this._currIndex] : default(T);
            this.PreviousItem = this._currIndex - 1 >= 0 ? this._items[this._currIndex - 1] : default(T);
#pragma warning restore CS8601, CS8603
        }

        public virtual void Push(T item)
        {
            // Appends only when the cursor is on the last item. Otherwise the next slot is
            // overwritten. For example, with items [a,b,c] after one Pop (cursor 1), Push(d) gives
            // [a,b,d], and any items past the new cursor are kept.
            if (this._currIndex == this._items.Count - 1)
            {
                this._items.Add(item);
                this._currIndex = this._items.Count - 1;
            }
            else
            {
                this._currIndex++;
                this._items[this._currIndex] = item;
            }
            this.GenerateItem();
        }

        public virtual T Pop()
        {
            // An empty history, or one popped back past its first item, throws instead of
            // returning default.
            if (this._currIndex < 0)
                throw new IndexOutOfRangeException();
            var item = this._items[this._currIndex];
            this._currIndex--;
            this.GenerateItem();
            return item;
        }

        public virtual T Peek()
        {
            if (this._currIndex >= 0)
                return this._items[this._currIndex];
            throw new IndexOutOfRangeException();
        }

        public virtual T Peek(int index)
        {
            // Reads by absolute index and ignores the cursor, so a popped item can still be read.
            // An index at or past the list's count throws from the list itself.
            if (index >= 0)
                return this._items[index];
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Counts stored items, not the cursor, so it stays false after everything has been popped.
        /// </summary>
        public bool IsEmpty() => this._items.Count == 0;
    }
}
