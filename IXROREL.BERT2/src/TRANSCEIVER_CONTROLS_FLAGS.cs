using System;

namespace IXROREL.BERT2 {
    //
    // For all fiels in these enums, false is low and true is high, access is asynchronous or synchronous
    // via interrupts.  Flags are valid if the component is present, or always if the hardware is on the
    // TransceiveController board.
    //
    public enum TRANSCEIVER_CONTROLS_FLAGS {
        /// <summary>
        /// Each member is a distinct single bit, so values can be OR-ed into one mask; the _L names
        /// follow the active-low convention.
        /// </summary>
        QDD_ADA_MODSEL_L    = ( 1 << 0 ),
        QDD_ADA_RESET_L     = ( 1 << 1 ),
        QDD_ADA_INITMODE    = ( 1 << 2 ),
        QDD_ADA_MODPRS_L    = ( 1 << 3 ),
        QDD_ADA_INT_L       = ( 1 << 4 ),
    }


    


}
