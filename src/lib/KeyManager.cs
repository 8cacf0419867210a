using System;
using System.Collections.Generic;
using System.Text;

namespace pelvovio.lib
{
    public class KeyManager
    {
        public static int[] KEY_MAP = { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74,
            75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 97, 98, 99, 100, 101, 102, 103, 104, 105,
            106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122 };
        public static int TOTAL_CHAR = 0x5e;
        public static int KM_LEN = Registration.KEY_MAP.Length;
        public static int KM_LEN2 = Registration.KEY_MAP2.Length;

        /// <summary>
        /// 根据用户名获得一个序列号
        /// </summary>
        /// <param name="ownername">用户名</param>
        public static string getBibleSN(string ownername, string keyGen){
            int num = keyGen.Length;
            string str = "";
            StringBuilder builder = new StringBuilder();
            string str2 = "";
            char ch = ' ';
            char[] chArray;
            if (ownername.Length == 8){
                chArray = ownername.ToUpper().ToCharArray();
            }else{
                char[] chArray2 = ownername.ToUpper().ToCharArray();
                chArray = new char[8];
                for (int i = 0; i < chArray2.Length; i++){
                    int index = i % 8;
                    chArray[index] = (char)((chArray[index] +chArray2[i]) % 0x100);
                }
            }
            builder.Remove(0, builder.Length);
            for (int j = 0; j < chArray.Length; j++){
                ch = (char)((chArray[j] * j) % TOTAL_CHAR);
                builder.Append(ch);
            }
            char[] chArray3 = keyGen.ToUpper().ToCharArray();
            char[] chArray4 = builder.ToString().ToUpper().ToCharArray();
            long num4 = 0L;
            string str3 = "";
            for (int k = 0; k < chArray4.Length; k++){
                if ((k == 0) || (k == (chArray4.Length - 1))){
                    ch = 'c';
                    str3 = str3 + ch;
                }
                else{
                    int num7 = chArray4[k];
                    num7 = (num7 * chArray3[num - (k % num)-1]) % KM_LEN;
                    ch = (char)Registration.KEY_MAP[num7];
                    if ((Registration.KEY_MAP[num7] >= 0x41) && (Registration.KEY_MAP[num7] <= 90)){
                        ch = (char)(ch + ' ');
                    }
                    str3 = str3 + ch;
                }
                num4 += ch;
            }
            int index1 = (int)(num4 % KM_LEN);
            str2 = str3 + (char)Registration.KEY_MAP[index1];
            str = str2;
            return str;
        }


        /// <summary>
        /// 根据用户名获得一个序列号
        /// </summary>
        /// <param name="ownername">用户名</param>
        public static string getBibleSN2(string ownername, string keyGen)
        {
            int num = keyGen.Length;
            string str = "";
            StringBuilder builder = new StringBuilder();
            string str2 = "";
            char ch = ' ';
            char[] chArray;
            if (ownername.Length == 8)
            {
                chArray = ownername.ToLower().ToCharArray();
            }
            else
            {
                char[] chArray2 = ownername.ToLower().ToCharArray();
                chArray = new char[8];
                for (int i = 0; i < chArray2.Length; i++)
                {
                    int index = i % 8;
                    chArray[index] = (char)((chArray[index] + chArray2[i]) % 0x100);
                }
            }
            builder.Remove(0, builder.Length);
            for (int j = 0; j < chArray.Length; j++)
            {
                ch = (char)((chArray[j] * j) % TOTAL_CHAR);
                builder.Append(ch);
            }
            char[] chArray3 = keyGen.ToLower().ToCharArray();
            char[] chArray4 = builder.ToString().ToLower().ToCharArray();
            long num4 = 0L;
            string str3 = "";
            for (int k = 0; k < chArray4.Length; k++)
            {
                if (k == 0)
                {
                    ch = keyGen.ToCharArray()[0];
                    str3 = str3 + ch;
                }
                else if (k == (chArray4.Length - 1))
                {
                    ch = keyGen.ToCharArray()[keyGen.Length - 1];
                    str3 = str3 + ch;
                }
                else
                {
                    int num7 = chArray4[k];
                    num7 = (num7 * chArray3[num - (k % num) - 1]) % KM_LEN2;
                    ch = (char)Registration.KEY_MAP2[num7];
                    str3 = str3 + ch;
                }
                num4 += ch;
            }
            int index1 = (int)(num4 % KM_LEN2);
            str2 = str3 + (char)Registration.KEY_MAP2[index1];
            str = str2;
            return str;
        }


        /// <summary>
        /// 根据输入的序列号获得注册码，只有通过这个注册码对软件解除锁定
        /// </summary>
        /// <param name="serialNo">串行号</param>
        /// <returns>解除锁定的注册码</returns>
        public static string getBibleKey(string serialNo){
            char[] chArray = serialNo.ToCharArray();
            char[] chArray2 = null;
            chArray2 = new char[chArray.Length];
            for (int i = 0; (i < chArray.Length) && (i < chArray.Length); i++){
                if ((i % 2) == 0){
                    chArray2[i] = (char)Registration.KEY_MAP[((((chArray[i] - 0x21) + 1) % TOTAL_CHAR) + 0x21) % KM_LEN];
                }else{
                    chArray2[i] = (char)Registration.KEY_MAP[((((chArray[i] - 0x21) + 5) % TOTAL_CHAR) + 0x21) % KM_LEN];
                }
            }
            return new string(chArray2).ToLower();
        }


        /// <summary>
        /// 根据用户名获得一个序列号
        /// </summary>
        /// <param name="ownername">用户名</param>
        public static string getDictSN(string ownername, string keyGen){
            StringBuilder builder = new StringBuilder();
            string str = "";
            string str2 = "";
            char ch = ' ';
            char[] chArray;
            if (ownername.Length == 8){
                chArray = ownername.ToUpper().ToCharArray();
            }else{
                char[] chArray2 = ownername.ToUpper().ToCharArray();
                chArray = new char[8];
                for (int i = 0; i < chArray2.Length; i++){
                    int index = i % 8;
                    chArray[index] = (char)((chArray[index] +chArray2[i]) % 0x100);
                }
            }
            builder.Remove(0, builder.Length);
            for (int j = 0; j < chArray.Length; j++){
                ch = (char)((chArray[j] * j) % TOTAL_CHAR);
                builder.Append(ch);
            }
            char[] chArray3 = keyGen.ToUpper().ToCharArray();
            char[] chArray4 = builder.ToString().ToUpper().ToCharArray();
            long num4 = 0L;
            string str3 = "";
            for (int k = 0; k < chArray4.Length; k++){
                if ((k == 0) || (k == (chArray4.Length - 1))){
                    ch = 'c';
                    str3 = str3 + ch;
                }else{
                    if ((k % 3) == 0){
                        int num = chArray4[k];
                        num = (num * chArray3[2]) % KM_LEN;
                        ch = (char)Registration.KEY_MAP[num];
                        if ((Registration.KEY_MAP[num] >= 0x41) && (Registration.KEY_MAP[num] <= 90)){
                            ch = (char)(ch + ' ');
                        }
                        str3 = str3 + ch;
                    }else if ((k % 3) == 1){
                        int num = chArray4[k];
                        num = (num * chArray3[1]) % KM_LEN;
                        ch = (char)Registration.KEY_MAP[num];
                        if ((Registration.KEY_MAP[num] >= 0x41) && (Registration.KEY_MAP[num] <= 90)){
                            ch = (char)(ch + ' ');
                        }
                        str3 = str3 + ch;
                    }else{
                        int num = chArray4[k];
                        num = (num * chArray3[0]) % KM_LEN;
                        ch = (char)Registration.KEY_MAP[num];
                        if ((Registration.KEY_MAP[num] >= 0x41) && (Registration.KEY_MAP[num] <= 90)){
                            ch = (char)(ch + ' ');
                        }
                        str3 = str3 + ch;
                    }
                }
                num4 += ch;
            }
            int index1 = (int)(num4 % KM_LEN);
            str2 = str3 + (char)Registration.KEY_MAP[index1];
            str = str2;
            return str;
        }


        /// <summary>
        /// 根据输入的序列号获得注册码，只有通过这个注册码对软件解除锁定
        /// </summary>
        /// <param name="serialNo">串行号</param>
        /// <returns>解除锁定的注册码</returns>
        public static string getDictKey(string serialNo){
            char[] chArray = serialNo.ToCharArray();
            char[] chArray2 = null;
            chArray2 = new char[chArray.Length];
            for (int i = 0; (i < chArray.Length) && (i < chArray.Length); i++){
                if ((i % 2) == 0){
                    chArray2[i] = (char)Registration.KEY_MAP[((((chArray[i] - 0x21) + 1) % TOTAL_CHAR) + 0x21) % KM_LEN];
                }else{
                    chArray2[i] = (char)Registration.KEY_MAP[((((chArray[i] - 0x21) + 5) % TOTAL_CHAR) + 0x21) % KM_LEN];
                }
            }
            return new string(chArray2).ToLower();
        }

    }
}
