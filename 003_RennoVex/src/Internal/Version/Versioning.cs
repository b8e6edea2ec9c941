using System;
using Application = UnityEngine.Application;
using RennoVex.Utils;
using RennoVex.Internal.Serial;

namespace RennoVex.Internal.Version
{
    /// <summary>
    /// Firmware versioning tracks a set of different versioning objects for different components on the robot
    /// it is broken down into major/minor for things like the main application and sub versions for the bootloader 
    /// etc..
    /// </summary>
    public class Versioning
    {
        /// <summary>
        /// Minimum firmware version for robots with ModelNumber 3 or higher.
        /// </summary>
        public static float MIN_S003_COMPATIBLE_FIRMARE_VERSION = 3.56f;

        /// <summary>
        /// Minimum firmware version for robots with ModelNumber below 3.
        /// </summary>
        public static float MIN_LEGACY_COMPATIBLE_FIRMWARE_VERSION = 1.45f;
        
        /// <summary>
        /// DEPRECATED: 
        /// Function to generate 'default' versioning struct for Ollie
        /// as of now, this isn't used in code. Instead version was just statically initialized at startup
        /// due to missing information during structure construction
        /// </summary>
        /// <value>The default ollie versioning.</value>
        public static Versioning DefaultOllieVersioning
        {
            get { return new Versioning(
                        1,  //Record
                        10, //ModelNumber
                        1,  //Hardware
                        5,  // Main
                        0,  // Main Extra
                        86, // Bootloader
                        23, // OB
                        6, // Macro,
                        0, // Firmware Rev.
                        0 // Firmare Extra
                );
            }
        }
        
        public static Versioning DefaultS1Versioning
        {
            get { return new Versioning(
                        1, //Record
                        2, //ModelNumber
                        1, //Hardware
                        1, // Main
                        0, // Main Extra
                        0, // Bootloader
                        0, // OB
                        0, // Macro,
                        0, // Firmware Rev.
                        0 // Firmare Extra
                );}
        }
        
        /// <summary>
        /// DEPRECATED: 
        /// Function to generate 'default' versioning struct for sytavan 2.0
        /// The k default to the current version to which we've been updating
        /// Once the firmware has been updated release, this component of the struct
        /// will be deprecated
        /// </summary>
        /// <value>The default S3 versioning.</value>
        public static Versioning DefaultS3Versioning
        {
            get { return new Versioning(
                        1, //Record
                        3, //ModelNumber
                        1, //Hardware
                        3, // Main
                        0, // Main Extra
                        0, // Bootloader
                        0, // OB
                        0, // Macro,
                        0, // Firmware Rev.
                        0 // Firmare Extra
                );}
        }
        /// <summary>
        /// Record version
        /// </summary>
        public readonly byte Record;
        
        /// <summary>
        /// Model number
        /// </summary>
        public readonly byte ModelNumber;
        
        /// <summary>
        /// Hardware version
        /// </summary>
        public readonly byte Hardware;

        /// <summary>
        /// Main application MMP
        /// </summary>
        public readonly byte MainSytavanAppMajor;

        public readonly byte MainSytavanAppMinor;

        public readonly MajorMinorVersion MainSytavanApp;
        
        public readonly String BootLoader;
        
        public readonly String OrbBasic;
        
        public readonly String MacroExecutive;
        
        public readonly MajorMinorVersion FirmwareApi;

        public Versioning(
            byte record,
            byte modelNum,
            byte hardware,
            byte mainSytavanAppMaj,
            byte mainSytavanAppMin,
            byte bootloader,
            byte orbbasic,
            byte macro,
            byte firmwareMaj,
            byte firmwareMin
            )
        {
            Record = record;
            ModelNumber = modelNum;
            Hardware = hardware;
            MainSytavanAppMajor = mainSytavanAppMaj;
            MainSytavanAppMinor = mainSytavanAppMin;
            // Built from the raw major and minor bytes. FirmwareRevision returns this value.
            MainSytavanApp = new MajorMinorVersion(mainSytavanAppMaj, mainSytavanAppMin);
            // These components are stored only as formatted strings and take no part in version
            // comparisons.
            BootLoader = BitUtils.ConvertToDecimalFormattedString(bootloader);
            OrbBasic = BitUtils.ConvertToDecimalFormattedString(orbbasic);
            MacroExecutive = BitUtils.ConvertToDecimalFormattedString(macro);
            FirmwareApi = new MajorMinorVersion(firmwareMaj, firmwareMin);
            DLog.Info (ToString());
        }

        /// <summary>
        /// An alias for MainSytavanApp. It is not FirmwareApi.
        /// </summary>
        public MajorMinorVersion FirmwareRevision {
            get {
                return MainSytavanApp;
            }
        }

        /// <summary>
        /// Chooses the threshold by model number, then compares the main app version against that
        /// float threshold.
        /// </summary>
        public bool RequiresFirmwareUpdate()
        {
            // S2 Requires FW Update of version 3.56 or greater. Earlier FW will fail SOUL Initialization Failsafes
            if ( ModelNumber >= 3 )
            {
                return FirmwareRevision.IsLessThan( MIN_S003_COMPATIBLE_FIRMARE_VERSION );
            }
            else
            {
                return FirmwareRevision.IsLessThan( MIN_LEGACY_COMPATIBLE_FIRMWARE_VERSION );
            }
        }

        override public String ToString()
        {
            return String.Format(
                "[Versions: Record={0} ModelNumber={1} Hardware={2} MainSytavanApp={3} Bootloader={4} Orbbasic={5} MacroExecutive={6} Firmware={7}]",
                Record,
                ModelNumber,
                Hardware,
                MainSytavanApp,
                BootLoader,
                OrbBasic,
                MacroExecutive,
                FirmwareApi);
        }
    }
}
