/*
 * Encrypts and decrypts strings and files with DES, and hashes a string with MD5, using values
 * held in settable properties. A caller sets InputString, or InputFilePath and OutFilePath, plus
 * EncryptKey or DecryptKey, calls one method, then reads OutString or the output file. The DES
 * methods do not throw exceptions out of their try blocks; they store the message in NoteMessage.
 * All four DES methods use the first 8 characters of the key and the same IV bytes, so text or
 * files encrypted here decrypt here only with the same key.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

    public class DESEncryptor
    {
        private string inputString = null;
        private string outString = null;
        private string inputFilePath = null;
        private string outFilePath = null;
        private string encryptKey = null;
        private string decryptKey = null;
        /// <summary>
        /// Only the catch blocks set this, and nothing clears it. A caller that reuses one instance
        /// should reset it before each call to tell success from failure.
        /// </summary>
        private string noteMessage = null;
        //待加密的字符
        public string InputString
        {
            get { return inputString; }
            set { inputString = value; }
        }
        //加密或解密后的字符
        public string OutString
        {
            get { return outString; }
            set { outString = value; }
        }

        //待加密文件的路径，绝对路径
        public string InputFilePath
        {
            get { return inputFilePath; }
            set { inputFilePath = value; }
        }
        //加密或解密后的文件的路径
        public string OutFilePath
        {
            get { return outFilePath; }
            set { outFilePath = value; }
        }
        //加密密匙
        public string EncryptKey
        {
            get { return encryptKey; }
            set { encryptKey = value; }
        }
        //解密密匙
        public string DecryptKey
        {
            get { return decryptKey; }
            set { decryptKey = value; }
        }
        //提示消息
        public string NoteMessage
        {
            get { return noteMessage; }
            set { noteMessage = value; }
        }

        //构造函数
        public DESEncryptor()
        {

        }

        //对输入字符进行DES加密传回加密后的字符串
        public void DesEncrypt()
        {
            byte[] key = null;
            // The same IV bytes appear in every DES method. Changing them in one method alone
            // stops its output from decrypting in the matching method.
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

            // Only the first 8 characters of the key are used, e.g. "abcdefgh12" gives the 8 bytes
            // of "abcdefgh". A key under 8 characters throws in Substring, and non-ASCII
            // characters give more than 8 UTF-8 bytes, which DES rejects. Both cases end in
            // NoteMessage.
            try
            {
                //获得密钥
                key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                //创建加密对象
                DESCryptoServiceProvider descsp = new DESCryptoServiceProvider();
                //把待加密字符转换为byte类型
                byte[] inputbyteArray = Encoding.UTF8.GetBytes(inputString);

                MemoryStream ms = new MemoryStream();
                //定义将数据流链接到加密转换的流
                CryptoStream cst = new CryptoStream(ms, descsp.CreateEncryptor(key, IV), CryptoStreamMode.Write);

                cst.Write(inputbyteArray, 0, inputbyteArray.Length);
                // FlushFinalBlock pads and writes the last block (PKCS7 by default), so the
                // ciphertext is a multiple of 8 bytes: 5 input bytes give 8, and 8 give 16.
                // Without it, ms would lack the final block.
                cst.FlushFinalBlock();

                // This is Base64 of the cipher bytes, e.g. 8 bytes become 12 characters.
                // DesDecrypt expects exactly this form in InputString.
                outString = Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception e)
            {
                // When an exception lands here, OutString keeps whatever it held before.
                noteMessage = e.Message;
            }
        }

        //对输入字符进行DES解密传回解密后的字符串
        public void DesDecrypt()
        {
            byte[] key = null;
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            byte[] inputbyteArray = new byte[inputString.Length];
            try
            {
                key = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));

                DESCryptoServiceProvider descsp = new DESCryptoServiceProvider();
                // Invalid Base64 throws FormatException here. A wrong key or altered text usually
                // fails in FlushFinalBlock, when the padding does not check.
                inputbyteArray = Convert.FromBase64String(inputString);              
                MemoryStream ms = new MemoryStream();
                CryptoStream cst = new CryptoStream(ms, descsp.CreateDecryptor(key, IV), CryptoStreamMode.Write);

                cst.Write(inputbyteArray, 0, inputbyteArray.Length);
                cst.FlushFinalBlock();
                // The bytes are read back as UTF-8, matching how DesEncrypt encoded them.
                outString = Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception e)
            {

                noteMessage = e.Message;
            }
        }

        //对文件进行DES加密
        //加密前提要设置inputFilePath（待加密文件的绝对路径）
        //和加密后文件保存的outFilePath
        public void FileDesEncrypt()
        {
            byte[] key = null;
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            FileStream fst = null, ofst = null;
            try
            {

                key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));

                //将待加密文件读到文件流
                fst = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read);
                //用于接收加密后的文件流
                ofst = new FileStream(outFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                // OpenOrCreate keeps an existing file's bytes, so truncating stops a shorter
                // output from leaving old data at the end.
                ofst.SetLength(0);
                //每次读取的字节数
                byte[] bt = new byte[100];
                long rByte = 0;
                long fileLength = fst.Length;
                int r;
                DES des = new DESCryptoServiceProvider();
                //定义将数据流链接到加密后的文件流
                CryptoStream cst = new CryptoStream(ofst, des.CreateEncryptor(key, IV), CryptoStreamMode.Write);
                // Copies in 100-byte chunks until the count reaches the length taken at the start,
                // e.g. a 250-byte file is read as 100, 100 and 50 bytes.
                while (rByte < fileLength)
                {
                    r = fst.Read(bt, 0, 100);
                    cst.Write(bt, 0, r);
                    rByte += r;
                }
                // Closing the CryptoStream writes the padded final block and also closes ofst. The
                // Close calls after it and in finally then find streams already closed.
                cst.Close();
                ofst.Close();
                fst.Close();
            }
            catch (Exception e)
            {

                noteMessage = e.Message;
            }
            finally
            {
                //出错时也关闭两个文件
                if (ofst != null)
                    ofst.Close();
                if (fst != null)
                    fst.Close();
            }
        }

        //对文件进行DES解密
        //解密前提要设置inputFilePath（待解密文件的绝对路径）
        //和解密后文件保存的outFilePath
        public void FileDesDecrypt()
        {
            byte[] key = null;
            byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            FileStream fst = null, ofst = null;
            try
            {

                key = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                //将待解密文件读到文件流
                fst = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read);
                //用于接收解密后的文件流
                ofst = new FileStream(outFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                ofst.SetLength(0);
                //每次读取的字节数
                byte[] bt = new byte[100];
                long rByte = 0;
                long fileLength = fst.Length;
                int r;
                DES des = new DESCryptoServiceProvider();
                //定义将数据流链接到解密后的文件流
                CryptoStream cst = new CryptoStream(ofst, des.CreateDecryptor(key, IV), CryptoStreamMode.Write);
                while (rByte < fileLength)
                {
                    r = fst.Read(bt, 0, 100);
                    cst.Write(bt, 0, r);
                    rByte += r;
                }
                // Here the padding is checked on Close, so a wrong key usually throws at this
                // point. By then, decrypted bytes may already be in OutFilePath.
                cst.Close();
                ofst.Close();
                fst.Close();
            }
            catch (Exception e)
            {
                noteMessage = e.Message;
            }
            finally
            {
                //出错时也关闭两个文件
                if (ofst != null)
                    ofst.Close();
                if (fst != null)
                    fst.Close();
            }
        }

        public void MD5Encrypt()
        {
            MD5 md5Encrypto = new MD5CryptoServiceProvider();
            // Encoding.Default is the system code page, so the hash of non-ASCII text depends on
            // the machine. There is no try, so a null InputString throws to the caller instead of
            // setting NoteMessage.
            byte[] MD5_OUTPUT_BUF = md5Encrypto.ComputeHash(Encoding.Default.GetBytes(inputString));
            // BitConverter gives text like "AB-CD-EF". Removing the dashes leaves 32 uppercase hex
            // digits.
            this.outString = BitConverter.ToString(MD5_OUTPUT_BUF).Replace("-", "");
        }
    }
