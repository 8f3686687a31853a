/*
 * Describes one print job's header in public fields with no behaviour: firmware version limits,
 * printer model, per-extruder material data, model size and layer figures, print settings, and a
 * fill-up percentage. Nothing here checks that the values agree, such as layerCount against
 * modelHeight and layerHeight, so whoever fills it in must keep them consistent.
 */
namespace CyraZo
{
    namespace Cubeit
    {
        public class CubeHeader
        {
            public float               firmwareVersion;
            public float               minFirmwareVersion;
            public int                 drm;
            public DeviceTypes         printerModel;
            /// <summary>
            /// Each material figure comes in three fields, suffixed E1, E2 and E3, one per
            /// extruder; a field that is never set keeps the default of zero.
            /// </summary>
            public int                 materialCodeE1;
            public int                 materialCodeE2;
            public int                 materialCodeE3;
            public float               materialLengthE1;
            public float               materialLengthE2;
            public float               materialLengthE3;
            public float               recycledBottlesE1;
            public float               recycledBottlesE2;
            public float               recycledBottlesE3;
            public float               materialWeightE1;
            public float               materialWeightE2;
            public float               materialWeightE3;
            public float               modelHeight;
            public int                 layerCount;
            public int                 printTime;
            public float               xSize;
            public float               ySize;
            public float               layerHeight;
            public BuildDensity        density;
            public HatchType           printPattern;
            public int                 supports;
            public int                 rafts;
            public int                 sidewalk;
            public float               percentFillup;
            public int                 cubeitVersion;
        };
    };
};
