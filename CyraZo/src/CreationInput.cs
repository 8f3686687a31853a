/*
 * Gathers the inputs for creating an archive in public fields: the target device type, paths to
 * the sliced file, its summary, the thumbnail and status images, a base path, and a fill-up
 * percentage.
 */
namespace CyraZo
{
    namespace TDBArchive
    {
        public class CreationInput
        {
            public Cubeit.DeviceTypes                 deviceType;
            public string                             slicedFile;
            public string                             slicedSummaryFile;
            public string                             thumbnailImage;
            public string                             statusViewImage;
            public string                             statusViewBMPImage;
            public string                             basePath;
            public float                              percentFillup;
        };
    };
};
