/*
 * Adds a printer state and a cartridge list to the base device. The list starts null and is
 * created on the first AddCartriage call, so GetListOfCartriages returns null until a cartridge is
 * added or a list is set.
 */
using System.Collections.Generic;

namespace CyraZo
{
    public partial class NORLAVEXWinFDMPrinterDevice : NORLAVEXWinDevice
    {
        protected List<NORLAVEXWinCubeCartridge> m_listOfCartriages;
        protected NORLAVEXWinFDMPrinterState m_printerState;

        public NORLAVEXWinFDMPrinterDevice(NORLAVEXWinFDMPrinterDevice rhs)
        {
        }

        public NORLAVEXWinFDMPrinterDevice()
        {
        }

        public virtual NORLAVEXWinFDMPrinterState GetDeviceState()
        {
            return m_printerState;
        }

        public virtual void SetDeviceState(NORLAVEXWinFDMPrinterState state)
        {
            m_printerState = state;
        }

        public virtual List<NORLAVEXWinCubeCartridge> GetListOfCartriages()
        {
            return m_listOfCartriages;
        }

        /// <summary>
        /// Stores the caller's list reference, not a copy, so later changes made through either
        /// side are shared. Passing null returns the list to its unset state.
        /// </summary>
        public virtual void SetListOfCartriages(List<NORLAVEXWinCubeCartridge> list)
        {
            m_listOfCartriages = list;
        }

        public virtual void AddCartriage(NORLAVEXWinCubeCartridge cartriageInfo)
        {
            if (m_listOfCartriages == null)
            {
                m_listOfCartriages = new List<NORLAVEXWinCubeCartridge>();
            }
            m_listOfCartriages.Add(cartriageInfo);
        }
    }
}
