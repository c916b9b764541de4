/*
 * Enumerates three screen states: a main view, QR code reading and QR code generation.
 */
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;


namespace epoching.easy_qr_code
{
    public enum Demo_statu
    {
        main,
        read_qr_code,
        generate_qr_code
    }
}
