/*
 * Contract for generic load and save of an object by file name, plus deletion of four kinds of
 * stored file.
 */
namespace ZennoRia.Portable
{
    public interface IStorageService
    {
        T Load<T>(T obj, string fileName);
        void Save<T>(T obj, string fileName);

        void DeleteThumbnailImage(string fileName);

        void DeleteStatusImage(string fileName);

        void DeleteModelFile(string fileName);
        void DeleteCubeFile(string fileName);
    }
}
