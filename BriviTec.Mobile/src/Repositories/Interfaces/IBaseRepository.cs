/*
 * Declares a repository that saves a single data item; T is contravariant.
 */
namespace BriviTec.Mobile.Repositories.Interfaces
{
    public interface IBaseRepository<in T>
    {
        void Save(T data);
    }
}
