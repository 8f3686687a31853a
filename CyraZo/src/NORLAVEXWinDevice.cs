/*
 * Base device type. It keeps a handle, type, hardware id, name, brand, model, address, and counts
 * of active and available connections. Public virtual getters expose these values, while protected
 * virtual setters let only subclasses change them, as NORLAVEXWinCube2Printer does in its
 * constructor. Disposal follows the standard pattern, with an empty Dispose(bool) for subclasses
 * to override.
 */
using System;

namespace CyraZo
{
    /**
     * The base class for all the devices supported by the NORLAVEXAdapter.
     */
    public partial class NORLAVEXWinDevice : IDisposable
    {
        /**
         * Returns the Device Handle for this device.
         */
        public virtual int GetDeviceHandle()
        {
            // Returns -1, the constructor's default, until a subclass calls SetDeviceHandle.
            return m_deviceHandle;
        }

        /**
         * Returns the device type.
         */
        public virtual NORLAVEXWinDeviceTypeId GetDeviceType()
        {
            return m_deviceType;
        }

        /**
         * Returns Hardware ID of the device.
         */
        public virtual String GetHardwareId()
        {
            return m_hardwareId;
        }

        /**
         * Returns Device Name.
         */
        public virtual String GetDeviceName()
        {
            return m_deviceName;
        }

        /**
         * Returns Brand Name of the Device.
         */
        public virtual String GetBrandName()
        {
            return m_brandName;
        }

        /**
         * Returns Model of the Device.
         */
        public virtual String GetModel()
        {
            return m_model;
        }

        /**
         * Returns IP Address of the device.
         */
        public virtual String GetAddress()
        {
            return m_deviceAddress;
        }

        /**
         * Returns total number of connections active currently with the device.
         */
        public virtual int GetActiveConnections()
        {
            return m_activeConnections;
        }

        /**
         * Returns total number of connections available for the device.
         */
        public virtual int GetAvailableConnections()
        {
            return m_availableConnections;
        }

        /// <summary>
        /// The setters are protected, so only this class and its subclasses can change device
        /// details. Because they are virtual, a subclass can add checks or side effects.
        /// </summary>
        protected virtual void SetDeviceHandle(int deviceHandle) { m_deviceHandle = deviceHandle; }
        protected virtual void SetDeviceType(NORLAVEXWinDeviceTypeId type) { m_deviceType = type; }
        protected virtual void SetHardwareId(String hardwareId) { m_hardwareId = hardwareId; }
        protected virtual void SetDeviceName(String deviceName) { m_deviceName = deviceName; }
        protected virtual void SetBrandName(String brandName) { m_brandName = brandName; }
        protected virtual void SetModel(String model) { m_model = model; }
        protected virtual void SetAddress(String ipAddress) { m_deviceAddress = ipAddress; }
        protected virtual void SetActiveConnections(int activeConnections) { m_activeConnections = activeConnections; }
        protected virtual void SetAvailableConnections(int availableConnections) { m_availableConnections = availableConnections; }

        /// <summary>
        /// Protected, so the class can be created only through a subclass. Strings start as empty
        /// rather than null, so the getters return "" until a setter stores another value.
        /// </summary>
        protected NORLAVEXWinDevice()
        {
            m_brandName = "";
            m_deviceAddress = "";
            m_deviceHandle = -1;
            m_deviceName = "";
            m_deviceType = NORLAVEXWinDeviceTypeId.Unknown;
            m_hardwareId = "";
            m_model = "";
            m_activeConnections = 0;
            m_availableConnections = 0;
        }

        /// <summary>
        /// Copies every field from rhs. Because it is private, only code inside this class can call
        /// it.
        /// </summary>
        private NORLAVEXWinDevice( NORLAVEXWinDevice rhs )
        {
            m_brandName = rhs.m_brandName;
            m_deviceAddress = rhs.m_deviceAddress;
            m_deviceHandle = rhs.m_deviceHandle;
            m_deviceName = rhs.m_deviceName;
            m_deviceType = rhs.m_deviceType;
            m_hardwareId = rhs.m_hardwareId;
            m_model = rhs.m_model;
            m_activeConnections = rhs.m_activeConnections;
            m_availableConnections = rhs.m_availableConnections;
        }

        /// <summary>
        /// Does nothing here. Subclasses override it, and NORLAVEXWinCube2Printer's constructor
        /// calls it when setup fails.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            // Passes true to the virtual Dispose(bool), then tells the GC to skip any finalizer
            // for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The fields are private, so subclasses reach them only through the getters and setters
        /// above.
        /// </summary>
        private int m_deviceHandle;
        private NORLAVEXWinDeviceTypeId m_deviceType;
        private String m_hardwareId;
        private String m_deviceName;
        private String m_brandName;
        private String m_model;
        private String m_deviceAddress;
        private int m_activeConnections;
        private int m_availableConnections;
    };
};
