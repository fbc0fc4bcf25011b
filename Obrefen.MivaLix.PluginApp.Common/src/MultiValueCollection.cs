using System;
using System.Collections;
using System.Collections.Specialized;

namespace Obrefen.MivaLix.PluginApp.Common
{
    /// <summary>
    /// Helper class for building hashtables of lists.
    /// </summary>
    public class MultiValueCollection
    {
        /// <summary>
        /// Takes the original key, and appends to an existing list, or creates a new
        /// one if there is no existing key.
        /// </summary>
        /// <param name="key">A user specified key.</param>
        /// <param name="newValue">A value to be appended to a list.</param>
        public void Add(object key, object newValue)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // The key gets an empty list even when newValue is null. ContainsKey is then true and
            // the indexer returns that empty list.
            if (! _dictionary.Contains(key))
            {
                _dictionary[key] = new ArrayList();
            }

            // if the newValue is null, just add the key to the collection
            if (newValue == null)
            {
                return;
            }

            // get the list of items to which we should append
            ArrayList values = (ArrayList)_dictionary[key];

            // add it to the list of values to which we should append
            values.Add(newValue);
        }

        /// <summary>
        /// Removes all entries from this collection.
        /// </summary>
        public void Clear()
        {
            _dictionary.Clear();
        }

        /// <summary>
        /// Remove the specified entry
        /// </summary>
        /// <param name="key"></param>
        public void Remove(object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // Removing a key that is absent does nothing.
            _dictionary.Remove(key);
        }

        /// <summary>
        /// Tests if this collection contains the specified key.
        /// </summary>
        /// <param name="key">A key.</param>
        /// <returns></returns>
        public bool ContainsKey(object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            return this._dictionary.Contains(key);
        }

        /// <summary>
        /// Returns a list of keys stored in this Collection
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return this._dictionary.Keys;
            }
        }

        /// <summary>
        /// Indexing property.
        /// </summary>
        public IList this[object key]
        {
            get
            {
                // A missing key returns null, not an empty list. The returned list is the stored
                // one, so edits to it change this collection.
                return (IList)this._dictionary[key];
            }
        }

        public MultiValueCollection()
        {
            // SortedList keeps keys in order, so Keys enumerates sorted. All keys must be
            // comparable with each other, or Add throws InvalidOperationException.
            _dictionary = new SortedList();
        }

        public MultiValueCollection(int initialSize)
        {
            _dictionary = new SortedList(initialSize);
        }

        SortedList _dictionary = null;
    }
}
