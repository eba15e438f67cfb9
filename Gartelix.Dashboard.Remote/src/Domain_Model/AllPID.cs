/*
 * Product ID values used to tell drive models apart, grouped by family. Several names share a
 * value: PID_REBIT25 and PID_REPLICA_B are both 0x2400, PID_ROCKIT_B and PID_ROCKITFW_B are both
 * 0x5000, and PID_ROCKITPLUS_B and PID_ROCKITPLUSFW_B are both 0x5100. For such values, converting
 * the number back to a name can give either member. Every value is at most 0x7FFF, so each also
 * fits in the short PID field of DEVICE_INFO.
 */
namespace Gartelix.Dashboard.Remote.Domain_Model
{
    public enum AllPID
    {
        PID_OT4COMBO = 0x7300,
        PID_OT4LITE = 0x7310,
        PID_OT4DIABLO = 0x7328,
        PID_OT4MINI = 0x7350,
        //GoFlex
        PID_FDE = 0x7550,
        //JADE
        PID_JADE35 = 0x7410,
        PID_JADE25 = 0x7450,

        //B-BUILD
        PID_FAGO = 0x2000,
        PID_CEDAR_FDE = 0x2012,
        PID_CEDAR25 = 0x2100,
        PID_CEDAR25C1 = 0x2101,
        PID_CEDAR25C2 = 0x2102,
        PID_CEDAR25C3 = 0x2103,
        PID_CEDAR25C4 = 0x2110,
        PID_FAGOSMALL = 0x2120,
        PID_FA35DESK = 0x3000,
        PID_CEDAR35 = 0x3001,
        PID_CEDAR35C1 = 0x3002,
        PID_CEDAR35C2 = 0x3003,
        PID_CEDAR35C3 = 0x3004,
        PID_CEDAR35C4 = 0x3008,

        PID_FA35PROFW4 = 0x3100,
        PID_CEDAR35PRO = 0x3101,
        PID_CEDAR35PROC1 = 0x3102,
        PID_CEDAR35PROC2 = 0x3103,
        PID_CEDAR35PROC3 = 0x3104,
        PID_FA35PRO = 0x3110,

        //RBITE
        PID_BADAS25 = 0x2500,
        PID_BADAS25C1 = 0x2501,
        PID_BADAS25C2 = 0x2502,
        PID_BADAS35 = 0x3401,
        PID_BADAS35C1 = 0x3402,
        PID_BADAS35C2 = 0x3403,
        PID_BADAS35C3 = 0x3411,

        PID_REBIT25 = 0x2400,
        PID_REBIT25C1 = 0x2401,
        PID_REBIT25C2 = 0x2402,
        PID_REBIT25C3 = 0x2403,
        PID_REPLICA_B = 0x2400,
        PID_REPLICA_T = 0x24FF,
        //RAPTOR
        PID_RAPTOR25 = 0x2300,
        PID_RAPTOR25C1 = 0x2301,
        PID_RAPTOR25C2 = 0x2302,
        PID_RAPTOR25C3 = 0x2303,
        PID_RAPTOR35 = 0x3300,
        PID_RAPTOR35C1 = 0x3301,
        PID_RAPTOR35C2 = 0x3302,
        PID_RAPTOR35C3 = 0x3303,

        PID_SBAFDE25 = 0x2503,
        PID_SBAFDE25C1 = 0x2504,
        PID_SBAFDE25C2 = 0x2505,

        //ROCKIT35
        PID_ROCKIT35 = 0x5081,
        PID_ROCKITPLUS = 0x5111,
        PID_ROCKIT = 0x5011,

        /// <summary>
        /// In each _B/_T pair the _B value is below the _T value. For example, 0x5000 to 0x50FF
        /// spans 256 values, and PID_ROCKIT (0x5011) falls inside it.
        /// </summary>
        PID_ROCKIT_B = 0x5000,
        PID_ROCKIT_T = 0x50FF,
        PID_ROCKITPLUS_B = 0x5100,
        PID_ROCKITPLUS_T = 0x51FF,

        PID_ROCKITFW_B = 0x5000,
        PID_ROCKITFW_T = 0x500F,
        PID_ROCKITPLUSFW_B = 0x5100,
        PID_ROCKITPLUSFW_T = 0x510F,

        PID_ROCKITESATA_B = 0x5010,
        PID_ROCKITESATA_T = 0x501F,
        PID_ROCKITPLUSESATA_B = 0x5110,
        PID_ROCKITPLUSESATA_T = 0x511F,

        /// <summary>
        /// PID_ROCKIT35 (0x5081) lies between this value (0x5071) and PID_ROCKIT35_T (0x50F2).
        /// </summary>
        PID_ROCKIT35_B = 0x5071,
        PID_ROCKIT35_T = 0x50F2
    };
}
