using System;

/// <summary>
/// 일반적으로 사용하는 메소드를 모아논 유틸성 클래스
/// </summary>
public static class Converter
{
    //바이트배열을 텍스트문자열로 변환한다.
    public static string BytesToText(byte[] bytes)
    {
        // A null array throws ArgumentNullException.
        string value = Convert.ToBase64String(bytes);
        return value;
    }

    //텍스트문자열을 바이트배열로 변환한다.
    public static int TextToBytes(string text, out byte[] bytes)
    {
        // Text that is not valid Base64 throws FormatException. Returns the decoded length: 8
        // characters without padding give 6 bytes.
        bytes = Convert.FromBase64String(text);
        return bytes.Length;
    }
}
