using System;
using System.Collections.ObjectModel;

namespace Common
{
    /// <summary>
    /// An observable collection that can also be searched like a List.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The first item that matches, or the type's default when none does.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            foreach (T item in this)
            {
                if (match(item))
                    return item;
            }
            return default(T);
        }
    }
}
