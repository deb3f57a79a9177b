/*
 * Moves the player by passing each step through two RSA-encrypted files under
 * Application.dataPath. HandleMovement runs three steps in a fixed order. First the raw input
 * vector is encrypted and written. Then it is read back and decrypted to compute the next
 * position, which is itself encrypted, written and read back before it is assigned to the
 * transform. Each read depends on the write just before it, so reordering the calls would read a
 * stale or missing file. Both keys come from the inspector as XML key strings.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;

namespace ZenleVia
{
    public class CursedPlayerMovement : PlayerMovement
    {
        private const string INPUTPATH = "/playerinput.YAYAYAYAY";
        private const string PATH = "/playerpos.HEJSAN";

        [SerializeField, TextArea(5, 10)]
        private string publicKey = "";
        [SerializeField, TextArea(5, 10)]
        private string privateKey = "";

        protected override void HandleMovement()
        {
            WriteInput();
            WriteMovement();
            ReadMovement();
        }

        private void WriteInput()
        {
            string json = JsonUtility.ToJson(moveAction.ReadValue<Vector2>());
            json = EncryptWithRSA(json, publicKey);
            System.IO.File.WriteAllText(Application.dataPath + INPUTPATH, json);
        }

        private Vector2 ReadInput()
        {
            string json = System.IO.File.ReadAllText(Application.dataPath + INPUTPATH);
            json = DecryptWithRSA(json, privateKey);
            Vector2 moveVector = JsonUtility.FromJson<Vector2>(json);
            return moveVector;
        }

        private void WriteMovement()
        {
            Vector2 potentialVector = ReadInput();

            // Normalizing keeps diagonal input from being faster, and a zero input normalizes to
            // zero, so the position is rewritten unchanged. Example: moveSpeed 5, multiplier 1,
            // deltaTime 0.02 and input (1,1) give about (0.071, 0.071).
            Vector2 output = moveSpeed * PlayerStatUpgrades.GetStatMultiplier("Speed") * Time.deltaTime * (potentialVector.normalized);

            string json = JsonUtility.ToJson((Vector2)transform.position + output);
            json = EncryptWithRSA(json, publicKey);
            System.IO.File.WriteAllText(Application.dataPath + PATH, json);
        }

        private void ReadMovement()
        {
            string json = System.IO.File.ReadAllText(Application.dataPath + PATH);
            json = DecryptWithRSA(json, privateKey);
            Vector2 moveVector = JsonUtility.FromJson<Vector2>(json);
            transform.position = moveVector;
        }

        private string EncryptWithRSA(string plainText, string publicKey)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publicKey);
                var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
                // Passing false selects PKCS#1 v1.5 padding rather than OAEP, and the Base64 text
                // returned below is what the reader decodes.
                var cipherTextBytes = rsa.Encrypt(plainTextBytes, false);
                return System.Convert.ToBase64String(cipherTextBytes);
            }
        }

        private string DecryptWithRSA(string cipherText, string privateKey)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKey);
                var cipherTextBytes = System.Convert.FromBase64String(cipherText);
                var plainTextBytes = rsa.Decrypt(cipherTextBytes, false);
                return Encoding.UTF8.GetString(plainTextBytes);
            }
        }
    }
}
