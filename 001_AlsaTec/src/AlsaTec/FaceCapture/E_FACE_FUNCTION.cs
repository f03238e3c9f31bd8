/*
 * Two face functions with explicit values; 0 is the unset default.
 */
namespace AlsaTec.FaceCapture
{
    public enum E_FACE_FUNCTION
    {
        会员登记 = 0,//人脸登记
        会员识别 =1//人脸识别
    }
}
