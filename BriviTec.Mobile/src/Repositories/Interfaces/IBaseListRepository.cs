/*
 * Declares a repository that saves added, updated and disabled item lists in one call.
 */
using System.Collections.Generic;

namespace BriviTec.Mobile.Repositories.Interfaces
{
    public interface IBaseListRepository<T>
    {
        void Save(IList<T> added, IList<T> updated, IList<T> disabled);
    }
}
