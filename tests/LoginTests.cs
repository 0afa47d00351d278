/*
 * Fills the Login scene's registration and login forms with typed commands. Results are read from
 * RegisterMessage and LoginMessage and from PlayerPrefs under "<email>_userInfo". Each test clears
 * PlayerPrefs before Game.Run, because accounts stay in the prefs file across tests. The last test
 * starts the example program twice as separate processes on one prefs file, to show that accounts
 * survive a restart.
 */
using System.Diagnostics;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// A fully valid registration; each rejection test changes one field after it.
    /// </summary>
    private static readonly string[] Registration =
    {
        "click RegisterOpenButton", "type RegFirstName Ann", "type RegLastName Lee", "type RegUsername ann",
        "type RegPassword secret", "type RegEmail ann@example.com", "type RegMobile 0123456789",
    };

    private static string Register(params string[] changes)
    {
        Game.Do(Registration);
        // Changes run after the valid entries so they overwrite one field; "type RegLastName" with
        // no text empties it.
        Game.Do(changes);
        Game.Do("click RegisterButton");
        return Game.Find<TMP_Text>("RegisterMessage").text;
    }

    private static string LogIn(string email, string password)
    {
        // Fetched before clicking, since a successful login loads the Training scene, where Find
        // would no longer see LoginMessage.
        TMP_Text message = Game.Find<TMP_Text>("LoginMessage");
        Game.Do("type LoginEmail " + email, "type LoginPassword " + password, "click LoginButton");
        return message.text;
    }

    [Fact]
    public void RegisterStoresAHashedAccountAndShowsTheLoginForm()
    {
        PlayerPrefs.DeleteAll();
        Game.Run("Login");

        Assert.Equal("Registration Successful!", Register());
        Assert.Contains("LoginForm: active", Game.Show("LoginForm"));
        Assert.Contains("RegisterForm: inactive", Game.Show("RegisterForm"));
        var stored = JsonUtility.FromJson<LoginManager.LoginInfo>(PlayerPrefs.GetString("ann@example.com_userInfo"));
        // The stored password has the form pbkdf2$100000$ followed by two non-empty parts without
        // $.
        Assert.Matches(@"^pbkdf2\$100000\$[^$]+\$[^$]+$", stored.password);
        Assert.Equal("ann", stored.userName);
    }

    [Theory]
    [InlineData("type RegLastName", "All fields are mandatory!")]
    [InlineData("type RegEmail ann.example.com", "Please enter a valid email address!")]
    [InlineData("type RegMobile 12345", "Mobile number must be exactly 10 digits!")]
    public void RegisterRejectsMissingOrBadFields(string change, string message)
    {
        PlayerPrefs.DeleteAll();
        Game.Run("Login");

        Assert.Equal(message, Register(change));
        // A rejected registration stores nothing.
        Assert.False(PlayerPrefs.HasKey("ann@example.com_userInfo"));
    }

    [Fact]
    public void RegisterRejectsAnEmailAlreadyRegistered()
    {
        PlayerPrefs.DeleteAll();
        Game.Run("Login");
        Register();

        Assert.Equal("Email is already registered!", Register());
    }

    [Fact]
    public void LogInWithTheRightPasswordLoadsTheNextScene()
    {
        PlayerPrefs.DeleteAll();
        Game.Run("Login");
        Register();

        Assert.Equal("Login Successful!", LogIn("ann@example.com", "secret"));
        Assert.Equal("Training", Engine.SceneName);
    }

    [Theory]
    [InlineData("", "secret", "Email and password are required!")]
    [InlineData("ann.example.com", "secret", "Please enter a valid email address!")]
    [InlineData("bob@example.com", "secret", "User not found!")]
    [InlineData("ann@example.com", "wrong", "Incorrect Password!")]
    public void LogInRejectsBadInput(string email, string password, string message)
    {
        PlayerPrefs.DeleteAll();
        Game.Run("Login");
        Register();

        Assert.Equal(message, LogIn(email, password));
        Assert.Equal("Login", Engine.SceneName);
    }

    [Fact]
    public void APlainTextPasswordLogsInOnceAndIsStoredHashedAfterwards()
    {
        PlayerPrefs.DeleteAll();
        // An account saved with a plain password: the first login accepts it and stores it hashed,
        // and the second, in a fresh scene, must match against the hash.
        PlayerPrefs.SetString("old@example.com_userInfo", JsonUtility.ToJson(new LoginManager.LoginInfo { emailId = "old@example.com", password = "plain" }));
        Game.Run("Login");

        Assert.Equal("Login Successful!", LogIn("old@example.com", "plain"));
        Assert.StartsWith("pbkdf2$", JsonUtility.FromJson<LoginManager.LoginInfo>(PlayerPrefs.GetString("old@example.com_userInfo")).password);
        Game.Run("Login");
        Assert.Equal("Login Successful!", LogIn("old@example.com", "plain"));
    }

    [Fact]
    public void AccountsLastBetweenTwoRunsOfTheProgram()
    {
        // GetTempFileName creates the file, and deleting it leaves an unused path, so the first
        // run starts with no accounts.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        // Each command goes on its own line of standard input, and show prints the message to
        // standard output.
        string register = string.Join("\n", Registration) + "\nclick RegisterButton\nshow RegisterMessage\n";
        string logIn = "type LoginEmail ann@example.com\ntype LoginPassword wrong\nclick LoginButton\nshow LoginMessage\n";

        Assert.Contains("Registration Successful!", StartProgram(prefs, register));
        Assert.Contains("Incorrect Password!", StartProgram(prefs, logIn));
        File.Delete(prefs);
    }

    private static string StartProgram(string prefs, string input)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // Only the child process gets this path, which keeps its prefs apart from the tests' own
        // file.
        start.Environment["PLAYERPREFS_PATH"] = prefs;
        using Process program = Process.Start(start);
        program.StandardInput.Write(input);
        // Closing standard input ends the command stream so the program can exit. The output is
        // read to the end before WaitForExit, so a full pipe cannot stall the child.
        program.StandardInput.Close();
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        return output;
    }
}
