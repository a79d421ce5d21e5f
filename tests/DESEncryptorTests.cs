/*
 * Checks DESEncryptor, which takes its input through properties (InputString or InputFilePath and
 * OutFilePath, plus EncryptKey and DecryptKey), works in a parameterless call and leaves the
 * result in OutString or the output file. Failures don't throw. Instead the tests expect
 * NoteMessage to be set and OutString to stay null, while success leaves NoteMessage null. The
 * file test reuses one instance and changes the paths between the encrypt call and the decrypt
 * call.
 */
using System.IO;
using Xunit;

public class DESEncryptorTests
{
    //期望的密文由 openssl enc -des-cbc 以同样的密钥和 IV 算出
    [Fact]
    public void DesEncryptGivesBase64OfDesCbc()
    {
        // The eleven-character key is accepted, so NoteMessage stays null.
        DESEncryptor des = new DESEncryptor { InputString = "Hello, DES!", EncryptKey = "12345678abc" };
        des.DesEncrypt();
        Assert.Null(des.NoteMessage);
        Assert.Equal("BWRgEpQcKDcfdM98AL5iRg==", des.OutString);
    }

    [Fact]
    public void DesDecryptGivesBackTheText()
    {
        DESEncryptor des = new DESEncryptor { InputString = "CatJqwhLPHrdm3qurabQEu8sFsixUHs3", DecryptKey = "abcdefgh" };
        des.DesDecrypt();
        Assert.Null(des.NoteMessage);
        Assert.Equal("你好，世界 DES", des.OutString);
    }

    [Fact]
    public void FileEncryptThenDecryptGivesBackTheFile()
    {
        // A random folder name keeps runs from sharing files.
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        // 250 is not a multiple of the 8-byte DES block (31 × 8 + 2), so the last block must be
        // padded; i * 7 wraps past 255, e.g. i = 37 gives 259, stored as 3.
        byte[] input = new byte[250];
        for (int i = 0; i < input.Length; i++)
            input[i] = (byte)(i * 7);
        File.WriteAllBytes(Path.Combine(dir, "plain"), input);
        //解密后的文件先比结果长，须被截断
        File.WriteAllBytes(Path.Combine(dir, "back"), new byte[1000]);

        DESEncryptor des = new DESEncryptor { EncryptKey = "k3y!k3y!", DecryptKey = "k3y!k3y!" };
        des.InputFilePath = Path.Combine(dir, "plain");
        des.OutFilePath = Path.Combine(dir, "secret");
        des.FileDesEncrypt();
        des.InputFilePath = Path.Combine(dir, "secret");
        des.OutFilePath = Path.Combine(dir, "back");
        des.FileDesDecrypt();

        Assert.Null(des.NoteMessage);
        Assert.NotEqual(input, File.ReadAllBytes(Path.Combine(dir, "secret")));
        Assert.Equal(input, File.ReadAllBytes(Path.Combine(dir, "back")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void MD5EncryptGivesTheDigestInHex()
    {
        DESEncryptor des = new DESEncryptor { InputString = "abc" };
        des.MD5Encrypt();
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", des.OutString);
    }

    [Fact]
    public void ErrorsSetNoteMessage()
    {
        // The five-character key must make encryption fail.
        DESEncryptor shortKey = new DESEncryptor { InputString = "text", EncryptKey = "short" };
        shortKey.DesEncrypt();
        Assert.NotNull(shortKey.NoteMessage);
        Assert.Null(shortKey.OutString);

        // A well-formed ciphertext decrypted with a different key must fail rather than give text.
        DESEncryptor wrongKey = new DESEncryptor { InputString = "BWRgEpQcKDcfdM98AL5iRg==", DecryptKey = "87654321" };
        wrongKey.DesDecrypt();
        Assert.NotNull(wrongKey.NoteMessage);
        Assert.Null(wrongKey.OutString);

        string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // The random name was never created, so reading the input must fail.
        DESEncryptor missingFile = new DESEncryptor { InputFilePath = missing, OutFilePath = missing + ".out", EncryptKey = "12345678" };
        missingFile.FileDesEncrypt();
        Assert.NotNull(missingFile.NoteMessage);
    }
}
