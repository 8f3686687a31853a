/*
 * Hands out one shared instance through a static counter. Disposing zeroes that counter, so the
 * next GetInstance call builds a fresh instance instead of returning the disposed one.
 */
using System;
using System.Runtime.InteropServices;

namespace Cube3MFWrapper
{
    public class Cube3MFWrapClass : IDisposable
    {
        static private int Cube3MFWrapperInstances = 0;
        private static Cube3MFWrapClass m_pInstance;

        public Cube3MFWrapClass()
        {
            
        }

        private void ResetInstanceCount()
        {
            Cube3MFWrapperInstances = 0;
        }

        public static Cube3MFWrapClass GetInstance()
        {
            // The counter only ever holds 0 or 1. Calling the public constructor directly creates
            // an instance without changing it.
            if (0 == Cube3MFWrapperInstances)
            {
                Cube3MFWrapperInstances += 1;
                m_pInstance = new Cube3MFWrapClass();
            }

            return m_pInstance;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                Cube3MFWrapperInstances = 0;
        }

        public void Dispose()
        {
            // Passing true resets the static count, which every caller of GetInstance shares.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
