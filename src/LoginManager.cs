/*
 * Registers and logs in accounts kept on the device in PlayerPrefs, with one JSON record per email
 * address. Registration validates the form, refuses a second record for the same key and stores a
 * salted PBKDF2 password string. Login loads the record and verifies the password, rewrites a
 * plain-text password into hashed form, and loads the next scene. Messages go to one label per
 * form.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

public class LoginManager : MonoBehaviour
{
    [System.Serializable]
    public class LoginInfo
    {
        public int id;
        public string firstName;
        public string lastName;
        public string userName;
        public string password;
        public string emailId;
        public string mobile;
    }

    [Header("Register Fields")]
    [SerializeField] private TMP_InputField regFirstName;
    [SerializeField] private TMP_InputField regLastName;
    [SerializeField] private TMP_InputField regUsername;
    [SerializeField] private TMP_InputField regPassword;
    [SerializeField] private TMP_InputField regEmail;
    [SerializeField] private TMP_InputField regMobile;

    [Header("Login Fields (Email + Password)")]
    [SerializeField] private TMP_InputField loginEmail;
    [SerializeField] private TMP_InputField loginPassword;
    [SerializeField] private TextMeshProUGUI logMessageText;
    [SerializeField] private TextMeshProUGUI regMessageText;

    private LoginInfo loginInfo;

    [Header("Register Forms")]
    [SerializeField] private GameObject loginForm;
    [SerializeField] private GameObject registerForm;

    [SerializeField] private string nextSceneName;

    /// <summary>
    /// Hashed passwords are stored as "pbkdf2$&lt;iterations&gt;$&lt;base64 salt&gt;$&lt;base64
    /// hash&gt;". The iteration count travels with each record, so records made with another count
    /// still verify.
    /// </summary>
    private const string HashPrefix = "pbkdf2$";
    private const int HashIterations = 100000;

    void Start()
    {
        ResetForm();
    }

    string GetKey(string email) => email + "_userInfo";

    public void RegisterUser()
    {
        string firstName = regFirstName.text.Trim();
        string lastName = regLastName.text.Trim();
        string userName = regUsername.text.Trim();
        // The password is trimmed here and at login alike, so surrounding spaces never count
        // toward it.
        string password = regPassword.text.Trim();
        string email = regEmail.text.Trim();
        string mobile = regMobile.text.Trim();

        // The checks run in order and stop at the first failure, whose message is the one shown.
        if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName) ||
            string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) ||
            string.IsNullOrEmpty(email) || string.IsNullOrEmpty(mobile))
        {
            regMessageText.text = "All fields are mandatory!";
            return;
        }

        if (!IsValidEmail(email))
        {
            regMessageText.text = "Please enter a valid email address!";
            return;
        }

        if (!IsValidMobile(mobile))
        {
            regMessageText.text = "Mobile number must be exactly 10 digits!";
            return;
        }

        string key = GetKey(email);
        // A second registration with the same email is refused, and the stored record is left
        // unchanged.
        if (PlayerPrefs.HasKey(key))
        {
            regMessageText.text = "Email is already registered!";
            return;
        }

        loginInfo = new LoginInfo
        {
            id = 0,
            firstName = firstName,
            lastName = lastName,
            userName = userName,
            password = HashPassword(password),
            emailId = email,
            mobile = mobile
        };

        string jsonData = JsonUtility.ToJson(loginInfo);
        PlayerPrefs.SetString(key, jsonData);
        PlayerPrefs.Save();

        loginEmail.text = "";
        loginPassword.text = "";
        loginForm.SetActive(true);
        registerForm.SetActive(false);
        ResetForm();
        // This is set after ResetForm because ResetForm blanks this label.
        regMessageText.text = "Registration Successful!";
    }

    public void RegisterFormOpen()
    {
        ResetForm();
        loginForm.SetActive(false);
        registerForm.SetActive(true);
    }

    public void LoginUser()
    {
        string email = loginEmail.text.Trim();
        string password = loginPassword.text.Trim();

        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
        {
            logMessageText.text = "Email and password are required!";
            return;
        }
        if (!IsValidEmail(email))
        {
            logMessageText.text = "Please enter a valid email address!";
            return;
        }

        string key = GetKey(email);
        if (!PlayerPrefs.HasKey(key))
        {
            logMessageText.text = "User not found!";
            return;
        }

        string json = PlayerPrefs.GetString(key);
        loginInfo = JsonUtility.FromJson<LoginInfo>(json);

        // A record whose password lacks the prefix holds it as plain text. It passes
        // VerifyPassword by equality and is then rewritten in hashed form with a fresh salt.
        if (VerifyPassword(password, loginInfo.password))
        {
            if (!loginInfo.password.StartsWith(HashPrefix))
            {
                loginInfo.password = HashPassword(password);
                PlayerPrefs.SetString(key, JsonUtility.ToJson(loginInfo));
                PlayerPrefs.Save();
            }
            logMessageText.text = "Login Successful!";
            loginForm.SetActive(false);
            SceneManager.LoadScene(nextSceneName);
        }
        else
        {
            logMessageText.text = "Incorrect Password!";
        }
    }

    private bool IsValidEmail(string email)
    {
        if (string.IsNullOrEmpty(email))
            return false;

        string pattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
        return Regex.IsMatch(email, pattern);
    }

    private static string HashPassword(string password)
    {
        // A fresh 16-byte random salt per call means the same password yields a different stored
        // string each time.
        byte[] salt = new byte[16];
        using (var rng = RandomNumberGenerator.Create())
            rng.GetBytes(salt);
        byte[] hash = DeriveHash(password, salt, HashIterations);
        return HashPrefix + HashIterations + "$" + System.Convert.ToBase64String(salt) + "$" + System.Convert.ToBase64String(hash);
    }

    private static byte[] DeriveHash(string password, byte[] salt, int iterations)
    {
        // PBKDF2 with HMAC-SHA256, producing a 32-byte key.
        using (var kdf = new Rfc2898DeriveBytes(password, salt, iterations, HashAlgorithmName.SHA256))
            return kdf.GetBytes(32);
    }

    private static bool VerifyPassword(string password, string stored)
    {
        if (stored == null)
            return false;
        // Without the prefix, the stored value is compared as plain text.
        if (!stored.StartsWith(HashPrefix))
            return stored == password;

        string[] parts = stored.Split('$');
        // A well-formed value splits into exactly four parts, because base64 never contains '$'.
        // Any other count, or a non-numeric or non-positive iteration count, fails verification.
        if (parts.Length != 4 || !int.TryParse(parts[1], out int iterations) || iterations <= 0)
            return false;
        try
        {
            byte[] salt = System.Convert.FromBase64String(parts[2]);
            byte[] expected = System.Convert.FromBase64String(parts[3]);
            byte[] actual = DeriveHash(password, salt, iterations);
            if (actual.Length != expected.Length)
                return false;
            // OR-ing the XOR of every byte pair walks the whole array whatever the first mismatch,
            // so the time taken does not depend on how many leading bytes match.
            int diff = 0;
            for (int i = 0; i < actual.Length; i++)
                diff |= actual[i] ^ expected[i];
            return diff == 0;
        }
        catch (System.FormatException)
        {
            // Invalid base64 in the salt or hash part counts as a wrong password.
            return false;
        }
    }

    private bool IsValidMobile(string mobile)
    {
        // Exactly ten digit characters, with no spaces, signs or separators.
        string pattern = @"^\d{10}$";
        return Regex.IsMatch(mobile, pattern);
    }

    /// <summary>
    /// Login fields are left as they are; RegisterUser clears them itself.
    /// </summary>
    public void ResetForm()
    {
        regFirstName.text = "";
        regLastName.text = "";
        regUsername.text = "";
        regPassword.text = "";
        regEmail.text = "";
        regMobile.text = "";

        logMessageText.text = "";
        regMessageText.text = "";
    }
}
