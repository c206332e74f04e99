// Stand-in for the mod.io Unity plug-in (namespace ModIO): sign-in by e-mail and security code, the current user,
// creating a mod and uploading its files. The service is a local folder: the setting MODIO_FOLDER (an environment
// variable), else "mod.io" under the working directory. It keeps the code last "sent" (security-code.txt, also
// written on the console), the signed-in user (user.txt) and the mods (mods/<id>/: profile.txt, logo.png and the
// uploaded files).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace ModIO
{
    public struct Result
    {
        public string message;

        private bool succeeded;

        internal Result(bool succeeded, string message)
        {
            this.succeeded = succeeded;
            this.message = message;
        }

        public bool Succeeded() => succeeded;
    }

    public class ResultAnd<T>
    {
        public Result result;
        public T value;
    }

    public class UserProfile
    {
        public string username;
    }

    /// <summary>Allows one mod to be created.</summary>
    public class CreationToken
    {
    }

    public class ModProfileDetails
    {
        public string name;
        public string summary;
        public Texture2D logo;
    }

    public class ModfileDetails
    {
        public ModId? modId;
        public string directory;
    }

    public static class ModIOUnity
    {
        public static CreationToken GenerateCreationToken() => new CreationToken();
    }

    public static class ModIOUnityAsync
    {
        public static string Folder => Environment.GetEnvironmentVariable("MODIO_FOLDER") ?? Path.Combine(Directory.GetCurrentDirectory(), "mod.io");
        private static string At(string name) => Path.Combine(Folder, name);

        public static Task<Result> IsAuthenticated() =>
            Done(File.Exists(At("user.txt")), "Not authenticated");

        /// <summary>"Sends" a new security code to the address: writes it to security-code.txt and the console.</summary>
        public static Task<Result> RequestAuthenticationEmail(string emailaddress)
        {
            if (emailaddress == null || !emailaddress.Trim().Contains("@")) return Done(false, "Invalid e-mail address");
            string code = new System.Random().Next(10000, 100000).ToString();
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(At("security-code.txt"), new[] { code, emailaddress.Trim() });
            Console.WriteLine($"mod.io: the security code for {emailaddress.Trim()} is {code} (also in {At("security-code.txt")})");
            return Done(true, null);
        }

        /// <summary>Signs in the address the code was sent to, when the code is the one sent.</summary>
        public static Task<Result> SubmitEmailSecurityCode(string securityCode)
        {
            string[] sent = File.Exists(At("security-code.txt")) ? File.ReadAllLines(At("security-code.txt")) : new string[0];
            if (sent.Length < 2 || sent[0] != securityCode?.Trim()) return Done(false, "Invalid security code");
            File.WriteAllText(At("user.txt"), sent[1]);
            File.Delete(At("security-code.txt"));
            return Done(true, null);
        }

        /// <summary>The signed-in user: the name before the '@' of the e-mail.</summary>
        public static Task<ResultAnd<UserProfile>> GetCurrentUser()
        {
            if (!File.Exists(At("user.txt"))) return Task.FromResult(new ResultAnd<UserProfile> { result = new Result(false, "Not authenticated") });
            string email = File.ReadAllText(At("user.txt"));
            var user = new UserProfile { username = email.Split('@')[0] };
            return Task.FromResult(new ResultAnd<UserProfile> { result = new Result(true, null), value = user });
        }

        /// <summary>Creates mods/<id>/ with the profile (name, summary, user) and the logo.</summary>
        public static Task<ResultAnd<ModId>> CreateModProfile(CreationToken token, ModProfileDetails modProfileDetails)
        {
            if (!File.Exists(At("user.txt")) || token == null || string.IsNullOrWhiteSpace(modProfileDetails.name)
                || string.IsNullOrWhiteSpace(modProfileDetails.summary) || modProfileDetails.logo == null)
                return Task.FromResult(new ResultAnd<ModId> { result = new Result(false, "Invalid mod profile") });
            var id = new ModId(Directory.CreateDirectory(At("mods")).GetDirectories().Select(item => long.Parse(item.Name)).DefaultIfEmpty().Max() + 1);
            string folder = Directory.CreateDirectory(At($"mods/{id}")).FullName;
            File.WriteAllLines(Path.Combine(folder, "profile.txt"), new[] { modProfileDetails.name, modProfileDetails.summary, File.ReadAllText(At("user.txt")) });
            File.WriteAllBytes(Path.Combine(folder, "logo.png"), modProfileDetails.logo.EncodeToPNG());
            return Task.FromResult(new ResultAnd<ModId> { result = new Result(true, null), value = id });
        }

        /// <summary>Copies the files of the directory into the mod's folder.</summary>
        public static Task<Result> UploadModfile(ModfileDetails modfile)
        {
            string folder = At($"mods/{modfile.modId}");
            if (modfile.modId == null || !Directory.Exists(folder) || !Directory.Exists(modfile.directory)) return Done(false, "Invalid modfile");
            foreach (string file in Directory.GetFiles(modfile.directory))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            Console.WriteLine($"mod.io: uploaded mod {modfile.modId} to {folder}");
            return Done(true, null);
        }

        private static Task<Result> Done(bool succeeded, string message) => Task.FromResult(new Result(succeeded, succeeded ? null : message));
    }
}
