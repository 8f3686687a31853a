/*
 * Translates between integer color enums, hex color codes, short color names and the "ABS" or
 * "PLA" material strings used for printer filament. SetColorInfo resolves an enum to a code and
 * name and writes all three onto the left or right cartridge of a PrinterListItem. GetColorEnum
 * goes the other way: it takes a material string, such as GetMaterial returns, plus a code and
 * gives back the enum. GetColorAndMaterial builds a display label with the material appended. All
 * methods are static and share no state, and unmatched input yields an empty string or zero rather
 * than an exception.
 */
using ZennoRia.Portable.DataModel;
namespace ZennoRia.Portable {

    /// <summary>
    /// Holds the lookup tables as separate switches that must stay in step. Adding a color means a
    /// PLA case and an ABS case in SetColorInfo, an entry in both material blocks of GetColorEnum,
    /// and two labels in GetColorAndMaterial.
    /// </summary>
    public class CartridgeFilament {

        /// <summary>
        /// Resolves colorEnum to a code and short name and stores them, together with the enum
        /// itself, on one cartridge. Each ABS enum maps to the same code and name as its PLA
        /// counterpart, so the material is not recorded in the code or the name; only the stored
        /// enum keeps it. For example, 82 and 132 both give "#FFFF0000" and "Red".
        /// </summary>
        public static void SetColorInfo(int colorEnum, PrinterListItem currentPrinter, int cartridge) {
            // The switch has no default, so both locals need an initial value to be definitely
            // assigned before they are used below. An enum with no case, such as the 0 that
            // GetColorEnum returns on a miss, therefore writes an empty code and name while still
            // storing the enum as given.
            string code = "";    //mandatory for fail safe
            string name = "";    //mandatory for fail safe

            // The PLA enums run 82 to 104 in color order. The ABS enums are not contiguous: they
            // run 132 to 141 for the first ten colors, then 76 to 81, then 105 to 111.
            switch (colorEnum) {
                case 82:
                    code = "#FFFF0000";
                    name = "Red";
                    break;

                case 83:
                    code = "#FF44AE0A";
                    name = "Green";
                    break;

                case 84:
                    code = "#FF155DFF";
                    name = "Blue";
                    break;

                case 85:
                    code = "#FFFFFF00";
                    name = "Yellow";
                    break;

                case 86:
                    code = "#FFFFFFFF";
                    name = "White";
                    break;

                case 87:
                    code = "#FF000000";
                    name = "Black";
                    break;

                case 88:
                    code = "#FFCEA161";
                    name = "Tan";
                    break;

                case 89:
                    code = "#FFEC44B0";
                    name = "Magenta";
                    break;

                case 90:
                    code = "#FFFF7900";
                    name = "Neon orange";
                    break;

                case 91:
                    code = "#FFB1F104";
                    name = "Neon green";
                    break;

                case 92:
                    code = "#FF00bcb7";
                    name = "Teal";
                    break;

                case 93:
                    code = "#FFA020F0";
                    name = "Purple";
                    break;

                case 94:
                    code = "#FF5F3417";
                    name = "Brown";
                    break;

                case 95:
                    code = "#FFA3A3A3";
                    name = "Silver";
                    break;

                case 96:
                    code = "#FF56ED81";
                    name = "Gtd neon green";
                    break;

                case 97:
                    code = "#FF53B9FC";
                    name = "Gtd blue";
                    break;

                case 98:
                    code = "#FF034638";
                    name = "Forest green";
                    break;

                case 99:
                    code = "#FF004C97";
                        name = "Navy blue";
                        break;

                    case 100:
                        code = "#FFFB637E";
                        name = "Coral";
                        break;

                    case 101:
                        code = "#FF53565A";
                        name = "Dark gray";
                        break;

                    case 102:
                        code = "#FFE3E48D";
                        name = "Pale yellow";
                        break;

                    case 103:
                        code = "#FF85714D";
                        name = "Gold";
                        break;

                    case 104:
                        code = "#FF8B634B";
                        name = "Bronze";
                        break;

                // ABS cases start here. Each one repeats exactly the code and name of the PLA case
                // for the same color, so a change to a color's hex value must be made in both
                // places.
                case 132:
                    code = "#FFFF0000";
                    name = "Red";
                    break;

                case 133:
                    code = "#FF44AE0A";
                    name = "Green";
                    break;

                case 134:
                    code = "#FF155DFF";
                    name = "Blue";
                    break;

                case 135:
                    code = "#FFFFFF00";
                    name = "Yellow";
                    break;

                case 136:
                    code = "#FFFFFFFF";
                    name = "White";
                    break;

                case 137:
                    code = "#FF000000";
                    name = "Black";
                    break;

                case 138:
                    code = "#FFCEA161";
                    name = "Tan";
                    break;

                case 139:
                    code = "#FFEC44B0";
                    name = "Magenta";
                    break;

                case 140:
                    code = "#FFFF7900";
                    name = "Neon orange";
                    break;

                case 141:
                    code = "#FFB1F104";
                    name = "Neon green";
                    break;

                // ABS numbering drops from 141 to 76 here for teal through "Gtd blue", then
                // resumes at 105 for forest green onward. GetColorEnum's ABS block and
                // GetColorAndMaterial use these same numbers.
                case 76:
                    code = "#FF00bcb7";
                    name = "Teal";
                    break;

                case 77:
                    code = "#FFA020F0";
                    name = "Purple";
                    break;

                case 78:
                    code = "#FF5F3417";
                    name = "Brown";
                    break;

                case 79:
                    code = "#FFA3A3A3";
                    name = "Silver";
                    break;

                case 80:
                    code = "#FF56ED81";
                    name = "Gtd neon green";
                    break;

                case 81:
                    code = "#FF53B9FC";
                    name = "Gtd blue";
                    break;

                case 105:
                    code = "#FF034638";
                    name = "Forest green";
                    break;

                case 106:
                    code = "#FF004C97";
                    name = "Navy blue";
                    break;

                case 107:
                    code = "#FFFB637E";
                    name = "Coral";
                    break;

                case 108:
                    code = "#FF53565A";
                    name = "Dark gray";
                    break;

                case 109:
                    code = "#FFE3E48D";
                    name = "Pale yellow";
                    break;

                case 110:
                    code = "#FF85714D";
                    name = "Gold";
                    break;

                case 111:
                    code = "#FF8B634B";
                    name = "Bronze";
                    break;
            }
            // Only 0 selects the left cartridge; any other value, including negatives or numbers
            // above 1, writes to the right one. currentPrinter must not be null, or the property
            // access throws NullReferenceException.
            if(cartridge == 0) {
                currentPrinter.LeftCartridge.ColorCode = code;
                currentPrinter.LeftCartridge.ColorName = name;
                currentPrinter.LeftCartridge.ColorEnum = colorEnum;
            }
            else {
                currentPrinter.RightCartridge.ColorCode = code;
                currentPrinter.RightCartridge.ColorName = name;
                currentPrinter.RightCartridge.ColorEnum = colorEnum;
            }
        }

        /// <summary>
        /// Get the material type to filaments array
        /// </summary>
        public static string GetMaterial(int matEnum) {
            // Any matEnum other than 0 or 1 leaves the empty string. GetColorEnum matches the
            // empty string in neither of its blocks and so turns it into 0.
            string materialType = "";
            switch (matEnum) //need PLA / ABS
            {
                case 0:
                    materialType = "ABS";
                    break;

                case 1:
                    materialType = "PLA";
                    break;
            }

            return materialType;
        }

        /// <summary>
        /// Given a material and color code, get the corresponding color enum
        /// </summary>
        public static int GetColorEnum(string materialType, string colorCode) {
            // Zero is the miss value. It stays when the material is neither "ABS" nor "PLA", or
            // when the code has no case. Zero has no case in SetColorInfo or GetColorAndMaterial
            // either, so a miss ends up as empty strings downstream.
            int colorEnum = 0;
            // The material test and the switches below compare strings ordinally and
            // case-sensitively, so "abs" or "#FF00BCB7" returns 0. The teal entry is spelled
            // "#FF00bcb7", the same spelling SetColorInfo stores, so a code read back from a
            // cartridge maps to the same enum.
            if(materialType == "ABS") {
                switch(colorCode) {
                    // Each code here yields the ABS enum. For example, "#FFFF0000" gives 132,
                    // which SetColorInfo maps back to "#FFFF0000" and "Red", and which
                    // GetColorAndMaterial labels "Red ABS".
                    case "#FFFF0000":
                        colorEnum = 132;
                        break;
                    case "#FF44AE0A":
                        colorEnum = 133;
                        break;
                    case "#FF155DFF":
                        colorEnum = 134;
                        break;
                    case "#FFFFFF00":
                        colorEnum = 135;
                        break;
                    case "#FFFFFFFF":
                        colorEnum = 136;
                        break;
                    case "#FF000000":
                        colorEnum = 137;
                        break;
                    case "#FFCEA161":
                        colorEnum = 138;
                        break;
                    case "#FFEC44B0":
                        colorEnum = 139;
                        break;
                    case "#FFFF7900":
                        colorEnum = 140;
                        break;
                    case "#FFB1F104":
                        colorEnum = 141;
                        break;
                    case "#FF00bcb7":
                        colorEnum = 76;
                        break;
                    case "#FFA020F0":
                        colorEnum = 77;
                        break;
                    case "#FF5F3417":
                        colorEnum = 78;
                        break;
                    case "#FFA3A3A3":
                        colorEnum = 79;
                        break;
                    case "#FF56ED81":
                        colorEnum = 80;
                        break;
                    case "#FF53B9FC":
                        colorEnum = 81;
                        break;
                    case "#FF034638":
                        colorEnum = 105;
                        break;
                    case "#FF004C97":
                        colorEnum = 106;
                        break;
                    case "#FFFB637E":
                        colorEnum = 107;
                        break;
                    case "#FF53565A":
                        colorEnum = 108;
                        break;
                    case "#FFE3E48D":
                        colorEnum = 109;
                        break;
                    case "#FF85714D":
                        colorEnum = 110;
                        break;
                    case "#FF8B634B":
                        colorEnum = 111;
                        break;
                }
            }
            // This is a separate if rather than an else, but a string can equal only one of the
            // two literals, so at most one block assigns. For example, ("PLA", "#FF8B634B") gives
            // 104, and GetColorAndMaterial(104) returns "Bronze PLA".
            if(materialType == "PLA") {
                switch(colorCode) {
                    case "#FFFF0000":
                        colorEnum = 82;
                        break;
                    case "#FF44AE0A":
                        colorEnum = 83;
                        break;
                    case "#FF155DFF":
                        colorEnum = 84;
                        break;
                    case "#FFFFFF00":
                        colorEnum = 85;
                        break;
                    case "#FFFFFFFF":
                        colorEnum = 86;
                        break;
                    case "#FF000000":
                        colorEnum = 87;
                        break;
                    case "#FFCEA161":
                        colorEnum = 88;
                        break;
                    case "#FFEC44B0":
                        colorEnum = 89;
                        break;
                    case "#FFFF7900":
                        colorEnum = 90;
                        break;
                    case "#FFB1F104":
                        colorEnum = 91;
                        break;
                    case "#FF00bcb7":
                        colorEnum = 92;
                        break;
                    case "#FFA020F0":
                        colorEnum = 93;
                        break;
                    case "#FF5F3417":
                        colorEnum = 94;
                        break;
                    case "#FFA3A3A3":
                        colorEnum = 95;
                        break;
                    case "#FF56ED81":
                        colorEnum = 96;
                        break;
                    case "#FF53B9FC":
                        colorEnum = 97;
                        break;
                    case "#FF034638":
                        colorEnum = 98;
                        break;
                    case "#FF004C97":
                        colorEnum = 99;
                        break;
                    case "#FFFB637E":
                        colorEnum = 100;
                        break;
                    case "#FF53565A":
                        colorEnum = 101;
                        break;
                    case "#FFE3E48D":
                        colorEnum = 102;
                        break;
                    case "#FF85714D":
                        colorEnum = 103;
                        break;
                    case "#FF8B634B":
                        colorEnum = 104;
                        break;
                }
            }

            return colorEnum;
        }

        /// <summary>
        /// Display method for the colorEnum
        /// </summary>
        public static string GetColorAndMaterial(int colorEnum) {
            // Unlisted enums, including the 0 that GetColorEnum returns on a miss, produce the
            // empty string.
            string displayString = "";

            // Cases come in pairs per color, ABS enum first and then PLA. Each label is the color
            // name followed by the material string that GetMaterial would return.
            switch(colorEnum) {
                case 132:
                    displayString = "Red ABS";
                    break;

                case 82:
                    displayString = "Red PLA";
                    break;

                case 133:
                    displayString = "Green ABS";
                    break;

                case 83:
                    displayString = "Green PLA";
                    break;

                case 134:
                    displayString = "Blue ABS";
                    break;

                case 84:
                    displayString = "Blue PLA";
                    break;

                case 135:
                    displayString = "Yellow ABS";
                    break;

                case 85:
                    displayString = "Yellow PLA";
                    break;

                case 136:
                    displayString = "White ABS";
                    break;

                case 86:
                    displayString = "White PLA";
                    break;

                case 137:
                    displayString = "Black ABS";
                    break;

                case 87:
                    displayString = "Black PLA";
                    break;

                case 138:
                    displayString = "Tan ABS";
                    break;

                case 88:
                    displayString = "Tan PLA";
                    break;

                case 139:
                    displayString = "Magenta ABS";
                    break;

                case 89:
                    displayString = "Magenta PLA";
                    break;

                case 140:
                    displayString = "Neon orange ABS";
                    break;

                case 90:
                    displayString = "Neon orange PLA";
                    break;

                case 141:
                    displayString = "Neon green ABS";
                    break;

                case 91:
                    displayString = "Neon green PLA";
                    break;

                case 76:
                    displayString = "Teal ABS";
                    break;

                case 92:
                    displayString = "Teal PLA";
                    break;

                case 77:
                    displayString = "Purple ABS";
                    break;

                case 93:
                    displayString = "Purple PLA";
                    break;

                case 78:
                    displayString = "Brown ABS";
                    break;

                case 94:
                    displayString = "Brown PLA";
                    break;

                case 79:
                    displayString = "Silver ABS";
                    break;

                case 95:
                    displayString = "Silver PLA";
                    break;

                // For these enums and for 81, 96 and 97, the label uses a longer color wording
                // than the short name SetColorInfo stores. A cartridge's ColorName and this
                // display string therefore differ for these four values, while they agree for
                // every other listed enum.
                case 80:
                    displayString = "Glow in the dark neon green ABS";
                    break;

                case 96:
                    displayString = "Glow in the dark neon green PLA";
                    break;

                case 81:
                    displayString = "Glow in the dark blue ABS";
                    break;

                case 97:
                    displayString = "Glow in the dark blue PLA";
                    break;

                case 105:
                    displayString = "Forest green ABS";
                    break;

                case 98:
                    displayString = "Forest green PLA";
                    break;

                case 106:
                    displayString = "Navy blue ABS";
                    break;

                case 99:
                    displayString = "Navy blue PLA";
                    break;

                case 107:
                    displayString = "Coral ABS";
                    break;

                case 100:
                    displayString = "Coral PLA";
                    break;

                case 108:
                    displayString = "Dark gray ABS";
                    break;

                case 101:
                    displayString = "Dark gray PLA";
                    break;

                case 109:
                    displayString = "Pale yellow ABS";
                    break;

                case 102:
                    displayString = "Pale yellow PLA";
                    break;

                case 110:
                    displayString = "Gold ABS";
                    break;

                case 103:
                    displayString = "Gold PLA";
                    break;

                case 111:
                    displayString = "Bronze ABS";
                    break;

                case 104:
                    displayString = "Bronze PLA";
                    break;
            }

            return displayString;
        }


    }
}
