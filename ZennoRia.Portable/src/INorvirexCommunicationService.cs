/*
 * Contract with one operation taking a model item plus type and tab strings.
 */
namespace ZennoRia.Portable
{
    public interface INorvirexCommunicationService
    {
        void DownloadModelToPrintAtHome(DataModel.ModelItem modelItem, string type, string tab);
    }
}
