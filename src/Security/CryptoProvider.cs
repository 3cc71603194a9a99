/*
 * Signs and verifies data with RSA and SHA-512 using two kinds of keys. One is a persisted RSA key
 * pair in a machine-level key container; the other is a per-user RSA key pair that exists only as
 * an encrypted blob. GetEncryptedUserKeys creates that blob by encrypting the user's private-key
 * XML with a fresh AES key, which is itself encrypted with the machine's exchange key. Every
 * overload taking encryptedKey or encryptedUserKeys reverses this, so a blob can only be opened
 * where that machine container is available. Exported data is checked by cross-signatures, with
 * each public key signed by the other key, and by signatures of the data itself from both keys.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace Brimerel.MIP.Platform.Domain.Security
{
    public class CryptoProvider
    {
        /// <summary>
        /// Container name used for both machine and user storage; the signature and exchange key
        /// pairs sit in the same container under different key numbers.
        /// </summary>
        private const string MIPKeyStorageName = "Brimerel.SkanIt.7";

        private const int RsaKeySize = 2048;
        /// <summary>
        /// A 2048-bit RSA key yields 256-byte ciphertext, so the encrypted AES key fills exactly
        /// this many bytes at the start of a user-key blob; AesIvSize matches the 16-byte AES
        /// block.
        /// </summary>
        private const int EncryptedAesKeySize = 256;
        private const int AesIvSize = 16;

        public static void AddSignatures(ISignedXmlData data, User user)
        {
            data.UserSid = user.Sid;
            // SecureKey must be a blob in the GetEncryptedUserKeys layout; the public key stored
            // alongside is what the one-argument ValidateSignedData checks against.
            data.UserSignature = SignData(data.CompressedXml, user.SecureKey);
            data.PublicKey = user.PublicKey;
        }

        public static string HexStringFromByteArray(byte[] source)
        {
            string result = string.Empty;
            if (source != null)
            {
                // Each byte becomes two lowercase hex digits, so {0x0A, 0xFF} gives "0aff"; null
                // gives an empty string.
                foreach(byte b in source)
                    result += string.Format("{0:x2}", b);
            }
            return result;
        }
        public static bool ValidateSignedData(ISignedXmlData data, string publicKey)
        {
            // Data recorded without signatures is not verified.
            if (data.UserSignature == null || string.IsNullOrWhiteSpace(publicKey))
            {
                return false;
            }
            return VerifyData(data.CompressedXml, data.UserSignature, publicKey);
        }

        public static bool ValidateSignedData(ISignedXmlData data)
        {
            return ValidateSignedData(data, data.PublicKey);
        }

        public static bool ValidateExportedSignatures(byte[] data, ExportedSignatures signatures)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (signatures == null)
            {
                throw new ArgumentNullException("signatures");
            }
            // The key cross-signatures are checked first; the data must then verify under both the
            // machine and the user public key, and the first failure returns false.
            if (!ValidateExportedSignatures(signatures))
            {
                return false;
            }

            if (!VerifyData(data, signatures.MachineSignature, signatures.MachinePublicKey))
            {
                return false;
            }

            if (!VerifyData(data, signatures.UserSignature, signatures.UserPublicKey))
            {
                return false;
            }

            return true;
        }

        public static bool ValidateExportedSignatures(ExportedSignatures signatures)
        {
            if (signatures == null)
            {
                throw new ArgumentNullException("signatures");
            }

            // The machine public key must carry a signature made by the user key
            // (GetSignedMachineKey), and the user public key one made by the machine key
            // (GetSignedUserKey); both keys are checked as their XML strings encoded as UTF-8.
            if (!VerifyData(signatures.MachinePublicKey, signatures.SignedMachineKey, signatures.UserPublicKey))
            {
                return false;
            }

            if (!VerifyData(signatures.UserPublicKey, signatures.SignedUserKey, signatures.MachinePublicKey))
            {
                return false;
            }

            return true;
        }

        public static string GetPublicUserKey(byte[] encryptedUserKeys)
        {
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(encryptedUserKeys))
            {
                // Exports only the public parameters of the decrypted user key.
                return rsaCrypto.ToXmlString(false);
            }
        }

        public static User VerifyDataAndSelectKeyAndUser(ISignedXmlData data, IEnumerable<User> users)
        {
            foreach (var user in users)
            {
                // The user's main public key is tried first; imported keys are searched only when
                // it is blank or does not verify, and the first user that matches is returned.
                if (!string.IsNullOrWhiteSpace(user.PublicKey) && VerifyData(data.CompressedXml, data.UserSignature, user.PublicKey))
                {
                    if (string.IsNullOrWhiteSpace(data.PublicKey))
                    {
                        // The matching key is recorded only when the data has none, so an existing
                        // PublicKey is not overwritten.
                        data.PublicKey = user.PublicKey;
                    }
                    return user;
                }
                else if (user.ImportedKeys != null && user.ImportedKeys.Count() > 0)
                {
                    foreach (var importedKey in user.ImportedKeys)
                    {
                        if (VerifyData(data.CompressedXml, data.UserSignature, importedKey.PublicKey))
                        {
                            if (string.IsNullOrWhiteSpace(data.PublicKey))
                            {
                                data.PublicKey = importedKey.PublicKey;
                            }
                            return user;
                        }
                    }
                }
            }

            // Reached when no key of any user matches, including when the user list is empty.
            throw new Exception("Could not verify signed data");
        }

        public static string GetPublicMachineKey()
        {
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(KeyStorageType.MachineKeyStorage, KeyNumber.Signature))
            {
                return rsaCrypto.ToXmlString(false);
            }
        }
        public static string GetMachineSid()
        {
            // The WinNT provider lists the local accounts of this computer.
            var entry = new DirectoryEntry(string.Format("WinNT://{0},Computer", Environment.MachineName));

            var localAccounts =
            from DirectoryEntry childEntry in entry.Children
            select childEntry;

            var ownerRidBuffer = (byte[])localAccounts.First().InvokeGet("objectSID");

            var ownerSid = new SecurityIdentifier(ownerRidBuffer, 0);

            // AccountDomainSid drops the account's relative identifier, leaving the machine part
            // shared by all local accounts, so which account comes first does not change the
            // result; First throws if none is listed.
            return ownerSid.AccountDomainSid.Value;
        }
        public static byte[] GetSignedMachineKey(byte[] encryptedUserKeys)
        {
            // The public-key XML is signed, as ValidateExportedSignatures verifies it.
            string publicKey;
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(KeyStorageType.MachineKeyStorage, KeyNumber.Signature))
            {
                publicKey = rsaCrypto.ToXmlString(false);
            }

            // The signer is the user key from the blob, so the result verifies against
            // UserPublicKey.
            return SignData(publicKey, encryptedUserKeys);
        }

        public static byte[] GetSignedUserKey(byte[] encryptedUserKeys)
        {
            string publicKey;
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(encryptedUserKeys))
            {
                publicKey = rsaCrypto.ToXmlString(false);
            }

            // Signed with the machine signature key, matching the check of SignedUserKey against
            // MachinePublicKey.
            return SignData(publicKey);
        }

        public static byte[] SignData(string source)
        {
            // Strings are encoded as UTF-8 before signing, as the string VerifyData overloads also
            // do, so a signature verifies only against the same UTF-8 bytes.
            return SignData(Encoding.UTF8.GetBytes(source));
        }

        public static byte[] SignData(byte[] source)
        {
            // Overloads without a key use the machine's persisted signature key.
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(KeyStorageType.MachineKeyStorage, KeyNumber.Signature))
            {
                using (var hashAlgorithm = new SHA512CryptoServiceProvider())
                {
                    return rsaCrypto.SignData(source, hashAlgorithm);
                }
            }
        }

        public static byte[] SignData(string source, byte[] encryptedKey)
        {
            return SignData(Encoding.UTF8.GetBytes(source), encryptedKey);
        }

        public static byte[] SignData(byte[] source, byte[] encryptedKey)
        {
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(encryptedKey))
            {
                using (var hashAlgorithm = new SHA512CryptoServiceProvider())
                {
                    return rsaCrypto.SignData(source, hashAlgorithm);
                }
            }
        }

        public static bool VerifyData(string source, byte[] signature)
        {
            return VerifyData(Encoding.UTF8.GetBytes(source), signature);
        }

        public static bool VerifyData(byte[] source, byte[] signature)
        {
            // Checks against this machine's own signature key, so it succeeds only for data signed
            // with that container key.
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(KeyStorageType.MachineKeyStorage, KeyNumber.Signature))
            {
                using (var hashAlgorithm = new SHA512CryptoServiceProvider())
                {
                    return rsaCrypto.VerifyData(source, hashAlgorithm, signature);
                }
            }
        }

        public static bool VerifyData(string source, byte[] signature, string key)
        {
            return VerifyData(Encoding.UTF8.GetBytes(source), signature, key);
        }

        public static bool VerifyData(byte[] source, byte[] signature, string key)
        {
            using (var rsaCrypto = new RSACryptoServiceProvider())
            {
                // The key is public-key XML as produced by ToXmlString(false); malformed XML makes
                // FromXmlString throw rather than return false.
                rsaCrypto.FromXmlString(key);
                using (var hashAlgorithm = new SHA512CryptoServiceProvider())
                {
                    return rsaCrypto.VerifyData(source, hashAlgorithm, signature);
                }
            }
        }

        public static bool VerifyData(byte[] source, byte[] signature, byte[] encryptedKey)
        {
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(encryptedKey))
            {
                using (var hashAlgorithm = new SHA512CryptoServiceProvider())
                {
                    return rsaCrypto.VerifyData(source, hashAlgorithm, signature);
                }
            }
        }

        public static byte[] GetEncryptedUserKeys()
        {
            // User storage is not persisted, so the key pair is removed from the user's container
            // when this provider is disposed and survives only in the returned blob.
            using (var rsaCrypto = CreateRsaCryptoServiceProvider(KeyStorageType.UserKeyStorage, KeyNumber.Signature))
            {
                using (var rsaForEncrypt = CreateRsaCryptoServiceProvider(KeyStorageType.MachineKeyStorage, KeyNumber.Exchange))
                {
                    using (var aes = new AesCryptoServiceProvider())
                    {
                        aes.GenerateIV();
                        aes.GenerateKey();
                        var encryptor = aes.CreateEncryptor();
                        byte[] encryptedData;
                        using (var msEncrypt = new MemoryStream())
                        {
                            using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                            {
                                // The writer must be disposed before ToArray so the CryptoStream
                                // writes its final padded block; reading the stream earlier would
                                // cut off the ciphertext.
                                using (var swEncrypt = new StreamWriter(csEncrypt))
                                {
                                    // true includes the private parameters, which SignData needs
                                    // once the blob is decrypted.
                                    swEncrypt.Write(rsaCrypto.ToXmlString(true));
                                }
                            }
                            encryptedData = msEncrypt.ToArray();
                        }

                        // Blob layout: 256 bytes of RSA-encrypted AES key, 16 bytes of IV, then
                        // the AES ciphertext; a 1,200-byte ciphertext gives a 1,472-byte blob.
                        var result = new byte[EncryptedAesKeySize + AesIvSize + encryptedData.Length];

                        // The true argument selects OAEP padding, and the Decrypt call that reads
                        // blobs uses the same.
                        Buffer.BlockCopy(rsaForEncrypt.Encrypt(aes.Key, true), 0, result, 0, EncryptedAesKeySize);
                        Buffer.BlockCopy(aes.IV, 0, result, EncryptedAesKeySize, AesIvSize);
                        Buffer.BlockCopy(encryptedData, 0, result, EncryptedAesKeySize + AesIvSize, encryptedData.Length);

                        return result;
                    }
                }
            }
        }

        public enum KeyStorageType
        {
            UserKeyStorage,
            MachineKeyStorage
        }

        private static RSACryptoServiceProvider CreateRsaCryptoServiceProvider(KeyStorageType type, KeyNumber keyNumber)
        {
            // Machine keys persist in their container so each call reuses the same key pair; user
            // keys are not persisted.
            bool persistKey = true;
            var cspParameters = new CspParameters();

            if (type == KeyStorageType.MachineKeyStorage)
            {
                // This static setting is process-wide, so later providers created without
                // CspParameters, such as those loaded from XML keys, also use the machine store.
                RSACryptoServiceProvider.UseMachineKeyStore = true;

                // https://support.microsoft.com/en-us/kb/2022279
                cspParameters.Flags |= CspProviderFlags.UseMachineKeyStore;
                // Mono keeps CSP keys as files and cannot create one marked non-exportable.
                if (Type.GetType("Mono.Runtime") == null)
                {
                    cspParameters.Flags |= CspProviderFlags.UseNonExportableKey;
                }

                // https://msdn.microsoft.com/en-us/library/ms684221(vs.85).aspx
                // Every account may use the machine key, but none but its owner may change it.
                cspParameters.CryptoKeySecurity = new CryptoKeySecurity();
                cspParameters.CryptoKeySecurity.SetAccessRule(
                    new CryptoKeyAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), CryptoKeyRights.GenericRead, AccessControlType.Allow));
            }
            else
            {
                persistKey = false;
            }

            //https://support.microsoft.com/en-us/kb/2022532
            cspParameters.KeyContainerName = MIPKeyStorageName;
            // Signature and Exchange are separate key pairs in the same container: signing uses
            // one, and wrapping the AES key uses the other.
            cspParameters.KeyNumber = (int)keyNumber;

            return new RSACryptoServiceProvider(RsaKeySize, cspParameters) { PersistKeyInCsp = persistKey };
        }

        private static RSACryptoServiceProvider CreateRsaCryptoServiceProvider(byte[] encryptedKey)
        {
            byte[] aesKey = new byte[EncryptedAesKeySize];
            byte[] aesIv = new byte[AesIvSize];
            // A blob shorter than 272 bytes gives a negative length here and throws
            // OverflowException; for a 1,472-byte blob the ciphertext is 1,200 bytes.
            byte[] data = new byte[encryptedKey.Length - EncryptedAesKeySize - AesIvSize];

            Buffer.BlockCopy(encryptedKey, 0, aesKey, 0, EncryptedAesKeySize);
            Buffer.BlockCopy(encryptedKey, EncryptedAesKeySize, aesIv, 0, AesIvSize);
            Buffer.BlockCopy(encryptedKey, EncryptedAesKeySize + AesIvSize, data, 0, encryptedKey.Length - EncryptedAesKeySize - AesIvSize);

            using (var rsaForDecrypt = CreateRsaCryptoServiceProvider(KeyStorageType.MachineKeyStorage, KeyNumber.Exchange))
            {
                using (var aes = new AesCryptoServiceProvider())
                {
                    // The AES key is unwrapped with the machine exchange key, so this throws a
                    // CryptographicException on a machine whose container holds a different key.
                    var decryptor = aes.CreateDecryptor(rsaForDecrypt.Decrypt(aesKey, true), aesIv);
                    using (var memoryStream = new MemoryStream(data))
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            using (var reader = new StreamReader(cryptoStream))
                            {
                                // The returned provider belongs to the caller, which disposes it;
                                // the reader and streams are closed once the XML has been read.
                                var rsaKey = new RSACryptoServiceProvider();
                                rsaKey.FromXmlString(reader.ReadToEnd());
                                return rsaKey;
                            }
                        }
                    }
                }
            }
        }
    }
}
