/*
 * A plain data holder with public fields and no logic: per-extruder E1 to E3 material codes and
 * lengths, string-valued print settings such as density and supports, and model dimensions.
 */
namespace ZennoRia.Portable {
    public class CubeHeader {
        public string density;
        public string layerHeight;
        public int materialCodeE1;
        public int materialCodeE2;
        public int materialCodeE3;
        public float materialLengthE1;
        public float materialLengthE2;
        public float materialLengthE3;
        public float modelHeight;
        public string printPattern;
        public string rafts;
        public string supports;
        public float xSize;
        public float ySize;
        public string colorsUsed;
        public float objectFillPercent;
    }
}
