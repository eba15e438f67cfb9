/*
 * Provides one shared DriveTester through Instance, which creates it on first access and returns
 * that same object afterwards. The private constructor stops other code from creating more.
 */
using System;
using System.Management;

namespace Gartelix.Dashboard.Remote.Domain_Model
{
    public class DriveTester
    {
        private static DriveTester instance = null;

        private DriveTester()
        {
        }

        public static DriveTester Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DriveTester();
                }

                return instance;
            }
        }

        public void TestDrive(String driveName)
        {
        }
    }
}
