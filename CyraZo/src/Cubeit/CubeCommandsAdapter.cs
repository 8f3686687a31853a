/*
 * Enumerations for device model, file format, units, build density and hatch pattern; only
 * DeviceTypes sets explicit values, 0 through 5.
 */
namespace CyraZo.Cubeit {
	public enum DeviceTypes {
		CT_CUBE 	= 0,
		CT_CUBE2 	= 1,
		CT_CUBE3 	= 2,
		CT_CUBEX 	= 3,
		CT_CUBEPRO 	= 4,
		CT_EKOCYCLE = 5
	};

	public enum FileTypes {
		FT_STL,
	};

	public enum ModelUnits {
		U_MM,
		U_INCHES,
	};

	public enum BuildDensity{
	     STYLE_HOLLOW,
	     STYLE_STRONG,
	     STYLE_SOLID,
	};
	
	
	public enum HatchType {
	     HT_HEX,
	     HT_DIAMOND,
	     HT_LINES
	};
}
