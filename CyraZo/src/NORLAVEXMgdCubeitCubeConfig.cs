/*
 * Bundles a printer configuration: device type, firmware version strings, default units,
 * extruders, layer thickness, density, hatch type, bed size, advanced support options and an
 * encryption flag. Two constructors fill every field. The longer one takes the advanced settings
 * as arguments, and the shorter one sets them to fixed defaults. Both copy the extruder settings
 * into a list the object owns.
 */
using System.Collections.Generic;

namespace CyraZo
{
    public class NORLAVEXMgdCubeitCubeConfig
    {
        private Cubeit.ModelUnits m_defaultUnits;
        private bool m_isSidewalkEnabled;
        private int m_defaultRaftOrSidewalkExtruder;
        private int m_defaultSupportsExtruder;
        private float m_defaultLayerThickness;
        private int m_defaultExtruders;
        private bool m_defaultVerifySTL;
        private Cubeit.HatchType m_defaultHatchType;
        private Cubeit.BuildDensity m_defaultDensity;
        private Cubeit.DeviceTypes m_defaultCube;
        /// <summary>
        /// Readonly fixes only the list reference; the list's contents can still change. It is
        /// filled in the constructors.
        /// </summary>
        private readonly List<MgdExtruderSettings> m_extruderSettings;
        private string m_firmwareVersion;
        private string m_minFirmwareVersion;
        private float m_xSize;
        private float m_ySize;
        private int m_supportStyle;
        private bool m_advActive;
        private int m_advBorders;
        private int m_advTop;
        private int m_advBottom;
        private bool m_advFine;
        private int m_advSpacing;
        private bool m_advSupportBorders;
        private bool m_isModelFileEncrypted;

        /// <summary>
        /// Full constructor, which takes every advanced support option from the caller.
        /// extruderSettings must not be null, because the foreach at the end would throw
        /// NullReferenceException after all the other fields were set.
        /// </summary>
        public NORLAVEXMgdCubeitCubeConfig(Cubeit.DeviceTypes deviceType, string firmwareVersion, string minFirmwareVersion, Cubeit.ModelUnits defaultUnits, bool isSidewalkEnabled, int defaultRaftOrSidewalkExtruder, int defaultSupportsExtruder, float defaultLayerThickness, int defaultDensity, bool defaultVerifySTL, int defaultHatchType, int defaultExtruders, List<MgdExtruderSettings> extruderSettings, float xSize, float ySize, int supportStyle, bool advActive, int advBorders, int advTop, int advBottom, bool advFine, int advSpacing, bool advSupportBorders, bool modelfileEncrypted)
        {
            m_extruderSettings = new List<MgdExtruderSettings>();
            m_defaultUnits = defaultUnits;
            m_defaultRaftOrSidewalkExtruder = defaultRaftOrSidewalkExtruder;
            m_defaultSupportsExtruder = defaultSupportsExtruder;
            m_defaultLayerThickness = defaultLayerThickness;
            // The int is cast straight to the enum with no range check, so a value that has no
            // named member, such as 99, is stored as it is.
            m_defaultDensity = (Cubeit.BuildDensity)defaultDensity;
            m_defaultVerifySTL = defaultVerifySTL;
            // The hatch type gets the same unchecked cast.
            m_defaultHatchType = (Cubeit.HatchType)defaultHatchType;
            m_defaultExtruders = defaultExtruders;
            m_defaultCube = deviceType;
            m_firmwareVersion = firmwareVersion;
            m_minFirmwareVersion = minFirmwareVersion;
            m_xSize = xSize;
            m_ySize = ySize;
            m_isSidewalkEnabled = isSidewalkEnabled;
            m_supportStyle = supportStyle;
            m_advActive = advActive;
            m_advBorders = advBorders;
            m_advTop = advTop;
            m_advBottom = advBottom;
            m_advFine = advFine;
            m_advSpacing = advSpacing;
            m_advSupportBorders = advSupportBorders;
            m_isModelFileEncrypted = modelfileEncrypted;
            // Copies the elements into this object's own list, so adding to or removing from the
            // caller's list later has no effect here; the MgdExtruderSettings objects themselves
            // are shared, not cloned.
            foreach (MgdExtruderSettings settings in extruderSettings)
            {
                m_extruderSettings.Add(settings);
            }
        }

        /// <summary>
        /// Shorter constructor for configurations without advanced options. It sets the same basic
        /// fields and then applies the defaults below.
        /// </summary>
        public NORLAVEXMgdCubeitCubeConfig(Cubeit.DeviceTypes deviceType, string firmwareVersion, string minFirmwareVersion, Cubeit.ModelUnits defaultUnits, bool isSidewalkEnabled, int defaultRaftOrSidewalkExtruder, int defaultSupportsExtruder, float defaultLayerThickness, int defaultDensity, bool defaultVerifySTL, int defaultHatchType, int defaultExtruders, List<MgdExtruderSettings> extruderSettings, float xSize, float ySize)
        {
            m_extruderSettings = new List<MgdExtruderSettings>();
            m_defaultUnits = defaultUnits;
            m_defaultRaftOrSidewalkExtruder = defaultRaftOrSidewalkExtruder;
            m_defaultSupportsExtruder = defaultSupportsExtruder;
            m_defaultLayerThickness = defaultLayerThickness;
            m_defaultDensity = (Cubeit.BuildDensity)defaultDensity;
            m_defaultVerifySTL = defaultVerifySTL;
            m_defaultHatchType = (Cubeit.HatchType)defaultHatchType;
            m_defaultExtruders = defaultExtruders;
            m_defaultCube = deviceType;
            m_firmwareVersion = firmwareVersion;
            m_minFirmwareVersion = minFirmwareVersion;
            m_xSize = xSize;
            m_ySize = ySize;
            m_isSidewalkEnabled = isSidewalkEnabled;
            // Defaults used when no advanced options are given: support style 0, every advanced
            // flag false, -1 for the border, top, bottom and spacing counts, and the model file
            // treated as not encrypted.
            m_supportStyle = 0;
            m_advActive = false;
            m_advBorders = -1;
            m_advTop = -1;
            m_advBottom = -1;
            m_advFine = false;
            m_advSpacing = -1;
            m_advSupportBorders = false;
            m_isModelFileEncrypted = false;
            // Same element-by-element copy as in the full constructor; a null extruderSettings
            // throws here too.
            foreach (MgdExtruderSettings settings in extruderSettings)
            {
                m_extruderSettings.Add(settings);
            }
        }
    }
}
