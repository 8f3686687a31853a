/*
 * Holds one extruder's id, material and name. Dispose releases nothing and only suppresses
 * finalization.
 */
using System;

namespace CyraZo
{
    public class MgdExtruderSettings : IDisposable
    {
        public int id;
        public int material;
        public string name;

        public MgdExtruderSettings(int id, int material, string name)
        {
            this.id = id;
            this.material = material;
            this.name = name;
        }

        /// <summary>
        /// Leaves name null, so callers that read it must allow for that.
        /// </summary>
        public MgdExtruderSettings()
        {
            id = 0;
            material = 0;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
