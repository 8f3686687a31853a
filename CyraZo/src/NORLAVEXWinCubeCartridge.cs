/*
 * Holds one cartridge's presence flag, identifier, material, color and percent remaining behind
 * get/set pairs. The setters store values unchecked, so percentRemaining is not clamped to 0–100.
 * A new object reads false and zeros until its fields are set.
 */
namespace CyraZo
{
    public class NORLAVEXWinCubeCartridge
    {
        /// <summary>
        /// Defaults to false, so a new cartridge reads as absent until setIsPresent(true) is
        /// called.
        /// </summary>
        private bool isPresent;
        private int identifier;
        private int material;
        private int color;
        private int percentRemaining;
        public bool getIsPresent()
        {
            return isPresent;
        }
        public void setIsPresent(bool isPresent)
        {
            this.isPresent = isPresent;
        }
        public int getIdentifier()
        {
            return identifier;
        }
        public void setIdentifier(int identifier)
        {
            this.identifier = identifier;
        }
        public int getMaterial()
        {
            return material;
        }
        public void setMaterial(int material)
        {
            this.material = material;
        }
        public int getColor()
        {
            return color;
        }
        public void setColor(int color)
        {
            this.color = color;
        }
        public int getPercentRemaining()
        {
            return percentRemaining;
        }
        public void setPercentRemaining(int percentRemaining)
        {
            this.percentRemaining = percentRemaining;
        }
    }
}
