/*
 * Exposes static character-class tests that pass a char to native functions and return their bool
 * unchanged. Unlike the orientation wrapper, none of these calls checks for a pending native
 * exception.
 */
namespace GarveTo {
public class LowLevelSdk {
  /// <summary>
  /// The classification comes entirely from the native function; the char is passed through as is.
  /// </summary>
  public static bool isAscii(char c) {
    bool ret = LowLevelSdkPINVOKE.isAscii(c);
    return ret;
  }

  public static bool isAnsi(char c) {
    bool ret = LowLevelSdkPINVOKE.isAnsi(c);
    return ret;
  }

  public static bool isUnicode(char c) {
    bool ret = LowLevelSdkPINVOKE.isUnicode(c);
    return ret;
  }

  /// <summary>
  /// Answers whether c is a byte-order mark, with the test done on the native side.
  /// </summary>
  public static bool isBom(char c) {
    bool ret = LowLevelSdkPINVOKE.isBom(c);
    return ret;
  }

  public static bool isPrint(char c) {
    bool ret = LowLevelSdkPINVOKE.isPrint(c);
    return ret;
  }

  public static bool isDigit(char c) {
    bool ret = LowLevelSdkPINVOKE.isDigit(c);
    return ret;
  }

  public static bool isUpper(char c) {
    bool ret = LowLevelSdkPINVOKE.isUpper(c);
    return ret;
  }

  public static bool isLower(char c) {
    bool ret = LowLevelSdkPINVOKE.isLower(c);
    return ret;
  }

  public static bool isAlpha(char c) {
    bool ret = LowLevelSdkPINVOKE.isAlpha(c);
    return ret;
  }

  public static bool isAlnum(char c) {
    bool ret = LowLevelSdkPINVOKE.isAlnum(c);
    return ret;
  }

  public static bool isSpace(char c) {
    bool ret = LowLevelSdkPINVOKE.isSpace(c);
    return ret;
  }

  public static bool isGraph(char c) {
    bool ret = LowLevelSdkPINVOKE.isGraph(c);
    return ret;
  }

  public static bool isCtrl(char c) {
    bool ret = LowLevelSdkPINVOKE.isCtrl(c);
    return ret;
  }

  /// <summary>
  /// Read from native code once, when the class is initialized, then kept fixed for the rest of the
  /// process.
  /// </summary>
  public static readonly int ODM_NOT_A_WCHAR = LowLevelSdkPINVOKE.ODM_NOT_A_WCHAR_get();
}

}
