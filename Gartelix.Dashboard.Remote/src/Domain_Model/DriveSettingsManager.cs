using System;
using System.Runtime.InteropServices;
using System.Threading;
using Gartelix.Common;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    //Manager class for the extended drive functionality provided by the adapter. Implements a singleton.
    internal class DriveSettingsManager
    {

        #region data members

        /// <summary>
        /// Wait in milliseconds before every status poll in TestDrive, including the first one. A
        /// test that reports 100 on its third poll therefore blocks the caller for at least 15
        /// seconds.
        /// </summary>
        private const int MINIMUM_REQUIERED_WAIT_TIME = 5000; //The adapter expects us to let 5 seconds to run a complete cycle for individual disk
        /// <summary>
        /// Raised synchronously on the thread running TestDrive, once per successful poll. A slow
        /// handler adds its own run time to the wait before the next poll.
        /// </summary>
        public event DriveTestProgresEventHandler TestProgress;
        private static DriveSettingsManager instance;

        #endregion

        #region delegate imports

        /// <summary>
        /// With CharSet.Auto, string arguments marshal as UTF-16 on Windows. Bool arguments marshal
        /// as a 4-byte Win32 BOOL unless overridden, so the adapter exports must take those forms.
        /// </summary>
        [DllImport("SeagateAdapter.dll", EntryPoint = "SetLed", CharSet = CharSet.Auto)]
        //SetLed
        //Sets the state of the Lift Up Transfer button indicator for the currently selected USB device.
        //Parameters
        //bLedOn
        //[in] If this parameter is TRUE, the Lift Up Transfer button indicator will be turned ON (if it is turned OFF). If FALSE, the Lift Up Transfer button indicator will be turned OFF (if it is turned ON).
        //Return Values
        //If the function fails, the return value will be non-zero.
        //Remarks
        //This function does nothing if it is called while no devices are selected.
        // 1 for failure or error ; 0 for success
        private static extern int SetLed(bool bLedOn);

        [DllImport("SeagateAdapter.dll", EntryPoint = "GetLed", CharSet = CharSet.Auto)]
        //GetLed
        //Retrieves the state of the Lift Up Transfer button indicator for the currently selected USB device.
        //Parameters
        //bLedOn
        //[in, out] This boolean variable will receive the current state of the Lift Up Transfer button indicator.
        //Return Values
        //If the function fails, the return value will be non-zero.
        // 1 for failure or error ; 0 for success
        private static extern int GetLed(ref bool bLedOn);

        /// <summary>
        /// The managed name differs from the export, and EntryPoint binds GetPower to
        /// GetPowerByDeviceName. The last argument picks the current timeout (false) or the device
        /// default (true).
        /// </summary>
        [DllImport("SeagateAdapter.dll", EntryPoint = "GetPowerByDeviceName", CharSet = CharSet.Auto)]
        //GetPowerByDeviceName
        //Obtains the USB sleep timeout for the passed device.
        //Parameters
        //seconds
        //[out] Receives the USB sleep timeout value in seconds for the passed device.
        //Return Values
        //Zero indicates success. A nonzero value indicates failure.
        //seconds returns the USB sleep timeout in seconds of the passed device: 
        // 0 - Turn power off.
        // 900 - Put USB device(s) to sleep after 15 minutes of idle time (default for most products).
        // 1800 - Put USB device(s) to sleep after 30 minutes of idle time.
        // 64800 - Keep USB device(s) awake always.
        // 1 for failure or error ; 0 for success, get power on seconds
        private static extern int GetPower(string cDevice, ref int seconds, bool bGetDefaultValue);

        /// <summary>
        /// Unlike GetPower, this takes no device name. It acts on the device the adapter has
        /// selected, which is set through SetSelectedDevice.
        /// </summary>
        [DllImport("SeagateAdapter.dll", EntryPoint = "SetPower", CharSet = CharSet.Auto)]
        //SetPower
        //Sets the USB sleep timeout for the currently selected device.
        //Parameters
        //seconds
        //[in] The desired USB sleep timeout in seconds for the currently selected device.
        //0 - Turn power off.
        //900 - Put the USB device(s) to sleep after 15 minutes of idle time (default for most products).
        //1800 - Put the USB device(s) to sleep after 30 minutes of idle time.
        //64800 - Keep the USB device(s) awake always.
        //Return Values
        //Zero indicates success. A nonzero value indicates failure.
        //Remarks
        //The seconds value passed must be one of the constants listed above; otherwise, the call will fail.
        // 1 for failure or error ; 0 for success
        private static extern int SetPower(int seconds);

        [DllImport("SeagateAdapter.dll", EntryPoint = "GetDeviceData", CharSet = CharSet.Auto)]
        //GetDeviceData
        //Gets extended display information about a selected device(s).
        //Paramters
        //cDevice
        //[in] Points to a string that specifies the name of the device for which the extended display data will be obtained.
        //bIsValid
        //[out] Receives the status of the obtained display data. 1 if success, 0 if error or data is not valid.
        //deviceInfo
        //[out] A pointer to a DEVICE_INFO structure that receives the extended display data for the passed device.
        //Return Values
        //Zero if succeeds. Nonzero if fails.
        // 1 for failure or error ;
        private static extern int GetDeviceData(string cDevice, ref byte bIsValid, IntPtr deviceInfo);

        /// <summary>
        /// The flags are the ones GetDeviceData returned for the disk, passed back unchanged.
        /// PullDiagnosticStatus takes the same flags except isMini.
        /// </summary>
        [DllImport("SeagateAdapter.dll", EntryPoint = "SendDiagnostic", CharSet = CharSet.Auto)]
        public static extern int SendDiagnostic(byte isSAT, byte isMini, byte isRaid0Supported, byte isRaid01Supported);

        [DllImport("SeagateAdapter.dll", EntryPoint = "PullDiagnosticStatus", CharSet = CharSet.Auto)]
        public static extern int PullDiagnosticStatus(ref int nPercent, ref int nStatus, byte isSAT, byte isRaid0Supported, byte isRaid01Supported);

        [DllImport("SeagateAdapter.dll", EntryPoint = "SetSelDevice", CharSet = CharSet.Auto)]
        public static extern int SetSelDevice(string cDevice);

        [DllImport("SeagateAdapter.dll", EntryPoint = "GetCapacityLed", CharSet = CharSet.Auto)]
        public static extern int GetCapacityLed(ref bool bLedOn);

        [DllImport("SeagateAdapter.dll", EntryPoint = "SetCapacityLed", CharSet = CharSet.Auto)]
        public static extern int SetCapacityLed(bool bLedOn, int nPercentFilled);

        [DllImport("SeagateAdapter.dll", EntryPoint = "RefreshCapacityLed", CharSet = CharSet.Auto)]
        public static extern int RefreshCapacityLed(string cDevice, int nPercentFilled);

        #endregion

        #region constructor

        //Private constructor to implement singleton
        private DriveSettingsManager()
        {
        }

        #endregion

        #region singleton

        //Singleton implementation
        public static DriveSettingsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DriveSettingsManager();
                }
                return instance;
            }
        }

        #endregion

        #region drive setting members

        //Sets the capacity indicator state for the currently selected device
        public bool SetCapacityLedState(bool ledOn, int nPercentFilled)
        {
            // A zero result maps to true and any nonzero result to false. Exceptions are logged
            // and also reported as false, such as DllNotFoundException for a missing adapter or
            // EntryPointNotFoundException for a missing export.
            try
            {
                if (DriveSettingsManager.SetCapacityLed(ledOn, nPercentFilled) == 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::SetCapacityLedState() - " + exception.Message + exception.StackTrace);
                return false;
            }
        }

        //Refreshes the capacity indicator state for the passed disk ID
        public bool RefreshCapacityLedState(string diskID,int nPercentFilled)
        {
            try
            {
                // This names the disk, so unlike SetCapacityLed it does not depend on the selected
                // device.
                if (DriveSettingsManager.RefreshCapacityLed(diskID, nPercentFilled) == 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::RefreshCapacityLedState() - " + exception.Message + exception.StackTrace);
                return false;
            }
        }

        //Sets the LED State
        public bool SetLedState(bool ledOn)
        {
            try
            {
                if (DriveSettingsManager.SetLed(ledOn) == 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::SetLedState() - " + exception.Message + exception.StackTrace);
                return false;
            }
        }

        //Gets the LED State
        public bool GetLedState(ref bool ledOn)
        {
            try
            {
                // ledOn receives the adapter's value even when GetLed fails, so callers must check
                // the return value. If the call throws, ledOn keeps whatever the caller passed in.
                bool led = false;
                int result = DriveSettingsManager.GetLed(ref led);
                ledOn = led;
                if (result == 0)
                {
                    return true;
                }
                DBG.ERROR("DriveSettingsManager::GetLedState() - GetLed failed.");
                return false;
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::GetLedState() - " + exception.Message + exception.StackTrace);
                return false;
            }
        }

        //Gets the capacity LED State
        public bool GetCapacityLedState(ref bool ledOn)
        {
            try
            {
                bool led = false;
                // Same rule as GetLedState: ledOn is written before the result is checked.
                int result = DriveSettingsManager.GetCapacityLed(ref led);
                ledOn = led;
                if (result == 0)
                {
                    return true;
                }
                DBG.ERROR("DriveSettingsManager::GetCapacityLedState() - GetCapacityLed failed.");
                return false;
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::GetCapacityLedState() - " + exception.Message + exception.StackTrace);
                return false;
            }
        }

        //Sets the power state for the currently selected device
        public bool SetPowerState(DiskPowerState state)
        {
            try
            {
                // The enum value is sent as the timeout in seconds. DiskPowerState members must
                // therefore equal the second counts the adapter accepts, because any other value
                // makes the call fail.
                if (DriveSettingsManager.SetPower((int)state) == 0)
                {
                    return true;
                }
                return false;
            }
            catch(Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::SetPowerState() - " + exception.Message + exception.StackTrace);
                return false;
            }
        }

        //Gets the Power State for the passed device
        public DiskPowerState GetPowerState(string diskID)
        {
            try
            {
                int powerState = 0;
                int result = DriveSettingsManager.GetPower(diskID, ref powerState, false);
                if (result == 0)
                {
                    // Any int casts to the enum, so an unlisted timeout comes back as an unnamed
                    // value rather than Error.
                    return (DiskPowerState)powerState;
                }
                return DiskPowerState.Error;
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::GetPowerState() - " + exception.Message + exception.StackTrace);
                return DiskPowerState.Error;
            }
        }

        //Gets the Power State Default for the passed device
        public DiskPowerState GetPowerStateDefault(string diskID)
        {
            try
            {
                int powerState = 0;
                // true asks the adapter for the default timeout instead of the current one.
                int result = DriveSettingsManager.GetPower(diskID, ref powerState, true);
                if (result == 0)
                {
                    return (DiskPowerState)powerState;
                }
                return DiskPowerState.Error;
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::GetPowerStateDefault() - " + exception.Message + exception.StackTrace);
                return DiskPowerState.Error;
            }

        }

        //Runs a test on the disk
        public bool TestDrive(DiskInfo di)
        {
            try
            {
                int percent=0, status=0, callResult = 0;
                DBG.INFO("DriveSettingsManager::TestDrive() - Starting test for: " + di.ID + " " + di.DeviceInfo.cProductID);
                // Only the DeviceInfo flags of di reach the adapter. di.ID and cProductID are used
                // only for logging, so the drive under test is not chosen here.
                callResult = SendDiagnostic(di.DeviceInfo.bSAT, di.DeviceInfo.bMini, di.DeviceInfo.bRaid0Supported, di.DeviceInfo.bRaid01Supported);
                if (callResult != 0)
                {
                    DBG.ERROR("DriveSettingsManager::TestDrive() - Call failed to SendDiagnostic. Test aborted.");
                    return false;
                }
                do
                {
                    // Sleeping before the poll gives the adapter a full cycle before the first
                    // status read.
                    Thread.Sleep(DriveSettingsManager.MINIMUM_REQUIERED_WAIT_TIME);
                    callResult = PullDiagnosticStatus(ref percent, ref status,di.DeviceInfo.bSAT,di.DeviceInfo.bRaid0Supported,di.DeviceInfo.bRaid01Supported);
                    if (callResult != 0)
                    {
                        DBG.ERROR("DriveSettingsManager::TestDrive() - Call failed to PullDiagnosticStatus. Aborting Test.");
                        return false;
                    }
                    //Here we raise the event to the caller.
                    if (TestProgress != null)
                    {
                        TestProgress(percent, status);
                    }
                }
                while (percent!=100);
                DBG.INFO("DriveSettingsManager::TestDrive() - Test completed.");
                return true;

            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::TestDrive() - " + exception.Message + exception.StackTrace);
                return false;
            }
        }

        //Gets the extended infomation for the passed disk 
        public DEVICE_INFO GetDeviceExtendedInfo(string diskID, out bool resultSuccess)
        {

            // The structure crosses as a raw pointer. It is copied into an unmanaged block of
            // Marshal.SizeOf bytes and read back after the call. The block is allocated outside
            // the try, so an allocation failure reaches the caller; once allocated, it is freed in
            // finally even when the call throws.
            DEVICE_INFO output = new DEVICE_INFO();
            //pass along memory allocation vars
            IntPtr outputPointer = Marshal.AllocHGlobal(Marshal.SizeOf(output));
            try
            {
                byte bValid = 0; //returns 1 for validation
                // fDeleteOld is false because the block is fresh and holds nothing to release.
                Marshal.StructureToPtr(output, outputPointer, false);
                if (GetDeviceData(diskID, ref bValid, outputPointer) == 0)
                {
                    //we check for valid output
                    resultSuccess = (bValid == 1);
                }
                else
                {
                    resultSuccess = false;
                }
                // This is read back even when the call failed, so only resultSuccess says whether
                // the returned data can be used.
                output = (DEVICE_INFO)Marshal.PtrToStructure(outputPointer, typeof(DEVICE_INFO));
                DBG.VERBOSE(String.Format("DriveSettingsManager::GetDeviceExtendedInfo() - resultSuccess for: {0}({1}) PID:{2} = {3}", diskID, output.cProductID, output.PID, resultSuccess.ToString()));
            }
            catch (Exception exception)
            {
                DBG.ERROR("DriveSettingsManager::GetDeviceExtendedInfo() - " + exception.Message + exception.StackTrace);
                resultSuccess = false;
            }
            finally
            {
                Marshal.FreeHGlobal(outputPointer);
            }
            return output;
        }

        //Sets the device to use
        public bool SetSelectedDevice(string diskID)
        {
            // The selection stays in the adapter for later calls that take no device name, such as
            // SetLed, GetLed and SetPower.
            return SetSelDevice(diskID) == 0;
        }

        #endregion

    }
}
