// Stand-in for the SDK's test power receivers (MPSDK.Protocol.RQiMobileDevice.EQiTPR).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiTPR
    {
        [EnumDisplayName("TPR FULL 75 mm")] QiTPR_FULL_75mm,
        [EnumDisplayName("TPR FULL 92 mm")] QiTPR_FULL_92mm,
        [EnumDisplayName("TPR WPR LL 100 mA 75 mm")] QiTPR_WPR_LL_100mA_75mm,
        [EnumDisplayName("TPR WPR LL 100 mA 92 mm")] QiTPR_WPR_LL_100mA_92mm,
        [EnumDisplayName("TPR WPR LL 200 mA 75 mm")] QiTPR_WPR_LL_200mA_75mm,
        [EnumDisplayName("TPR WPR LL 600 mA 43 mm")] QiTPR_WPR_LL_600mA_43mm,
        [EnumDisplayName("TPR WPR LL 1000 mA 43 mm")] QiTPR_WPR_LL_1000mA_43mm,
        [EnumDisplayName("TPR WPT Base in dct")] QiTPR_WPT_Base_in_dct,
        [EnumDisplayName("TPR FULL 100 mA 75 mm 3x4 T4 N14")] QiTPR_FULL_100mA_75mm_3x4_T4_N14,
        [EnumDisplayName("TPR FULL 100 mA 92 mm 3x4 T4 N14")] QiTPR_FULL_100mA_92mm_3x4_T4_N14,
        [EnumDisplayName("TPR FULL 500 mA 75 mm 5x5 T3.5 N16")] QiTPR_FULL_500mA_75mm_5x5_T3P5_N16,
        [EnumDisplayName("TPR FULL 7 W 38 mm 5x5 T1.5 N14")] QiTPR_FULL_7W_191w_5thImp_38mm_5x5_T1p5_N14,
        [EnumDisplayName("TPR FULL 10 W 38 mm T1.5 N18")] QiTPR_FULL_10W_191w_5thImp_38mm_T1P5_N18,
        [EnumDisplayName("TPR FULL 15 W 46 mm T1.5 N16")] QiTPR_FULL_15W_Full_46mm_T1P5_N16_Bussman_10a_Fuse,
        [EnumDisplayName("TPR FULL MA10 46 mm 2x5 T1.5 N14")] QiTPR_FULL_MA10_5thImp192W_46mm_2x5_T1p5_N14,
        [EnumDisplayName("TPR FULL 20 W 70 mm T1.5 N18")] QiTPR_FULL_20W_Full_70mm_T1p5_N18
    }
}
