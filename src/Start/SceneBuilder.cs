// The start: the content of the scenes 0_Splash, 1_Login and 2_Dashboard, built in code (the engine calls Build).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    /// <summary>The engine's scene builder: builds scene `index` (0_Splash, 1_Login, 2_Dashboard).</summary>
    public static void Build(int index, string name)
    {
        // The persistent objects are built only while no ServerManager instance exists; otherwise
        // the existing instance is reused. Either way the static server field is set before any
        // scene is built, because Splash hands it to its controller.
        if (ServerManager.Instance == null) Persistent(); else server = ServerManager.Instance;
        // Index 0 builds the splash and 1 the login; every other value, including negatives or 3,
        // builds the dashboard.
        if (index == 0) Splash();
        else if (index == 1) Login();
        else Dashboard();
    }

    static string Setting(string key, string fallback)
    {
        string v;
        // A missing key and a key with a null or empty value both give the fallback. For example,
        // with no "log" entry, Setting("log", "0") returns "0".
        return Engine.Settings.TryGetValue(key, out v) && !string.IsNullOrEmpty(v) ? v : fallback;
    }

    // ServerManager first (it keeps itself across scenes), its reporter, the location service and the sounds.
    static ServerManager server;

    static void Persistent()
    {
        // With a null parent, ServerManager sits at the scene root. The same object becomes the
        // parent of the reporter and carries the location service.
        var sm = server = Add<ServerManager>(null, "ServerManager");
        var reporter = Go("Reporter", sm.gameObject, typeof(Reporter), typeof(ReporterGUI));
        // The reporter is active only when the "log" setting is exactly "1"; any other text leaves
        // it built but inactive.
        reporter.SetActive(Setting("log", "0") == "1");
        // Set takes name/value pairs. The reporter GameObject is converted to the reporter field's
        // type, and the host falls back to the loopback address when the setting is absent or
        // empty.
        Set(sm, "reporter", reporter, "defaultHost", Setting("host", "127.0.0.1"));
        sm.gameObject.AddComponent<Assets.Scripts.TestLocationService>();
        var sound = Add<SoundManager>(null, "SoundManager");
        // Each of the seven words becomes its own child of SoundManager with a separate
        // AudioSource, named exactly as written.
        foreach (var n in "CardMoveAudio BeepAudio BellAudio WinAudio ErrorAudio DeclareGameAudio DistributeCardAudio".Split(' '))
            Go(n, sound.gameObject, typeof(AudioSource));
    }

    static void Splash()
    {
        var root = Go("Splash", null, typeof(Canvas));
        var handler = Add<ServerHandler>(root);
        var splash = Go("SplashView", root, typeof(Splash.SplashView), typeof(Splash.SplashController));
        // The controller gets the shared static server rather than a new one, so the splash talks
        // to the same ServerManager that later scenes reuse.
        Set(splash.GetComponent<Splash.SplashController>(), "serverManager", server, "serverHandler", handler);
        // Popups comes last, so the message and loader views are created after, and so drawn over,
        // the splash view in the same canvas.
        Popups(root);
    }

    // MessageView and LoaderView (hidden until opened) and the scene's EventSystem.
    static void Popups(GameObject root)
    {
        // The EventSystem has no parent, so it is a scene root. One is created on every Popups
        // call, and each scene build calls Popups once.
        Add<UnityEngine.EventSystems.EventSystem>(null, "EventSystem");
        var msg = Add<MessageView>(root);
        T(msg.gameObject, "Message:Text Close:Button OK:Button");
        // F finds each child by name, and Set turns the GameObject into the component the field
        // needs (Text or Button). This works only because the previous line created those children
        // with those components.
        Set(msg, "messageText", F(msg.gameObject, "Message"), "closeButton", F(msg.gameObject, "Close"), "okButton", F(msg.gameObject, "OK"));
        // The listener can be attached only after Set, because closeButton stays unassigned until
        // then.
        msg.closeButton.onClick.AddListener(MessageView.close);
        msg.gameObject.SetActive(false);
        var loader = Add<LoaderView>(root);
        // The loader's Message child is created and assigned in one step, named "Message" through
        // Add's name argument.
        Set(loader, "messageText", Add<Text>(loader.gameObject, "Message"));
        loader.gameObject.SetActive(false);
    }

    static void Login()
    {
        var root = Go("Login", null, typeof(Canvas));
        Add<ServerHandler>(root);
        var login = Go("LoginView", root, typeof(LoginView), typeof(RootSubmitHandler), typeof(TabSelect)).GetComponent<LoginView>();
        // Component names in the spec are looked up by their simple type name through Ty.
        // SubmitButton must therefore be a non-nested, non-abstract Component type in one of the
        // scanned assemblies.
        T(login.gameObject, "UserName:InputField Password:InputField Remember:Toggle ShowPassword:Toggle Login:SubmitButton");
        Set(login, "userNameInput", F(login.gameObject, "UserName"), "passwordInput", F(login.gameObject, "Password"),
            "remember", F(login.gameObject, "Remember"), "showPassword", F(login.gameObject, "ShowPassword"));
        // Both listeners are added after Set has filled remember and showPassword. showIconClick
        // takes no argument, so the lambda drops the toggle's bool.
        login.remember.onValueChanged.AddListener(login.rememberClick);
        login.showPassword.onValueChanged.AddListener(b => login.showIconClick());

        var signup = Add<SignupView>(root);
        T(signup.gameObject, "UserName:InputField Password:InputField Email:InputField Referral:InputField MobileNo:InputField TermOfService:Toggle ShowPassword:Toggle");
        Set(signup, "userNameInput", F(signup.gameObject, "UserName"), "passwordInput", F(signup.gameObject, "Password"),
            "emailInput", F(signup.gameObject, "Email"), "referralInput", F(signup.gameObject, "Referral"), "mobileNoInput", F(signup.gameObject, "MobileNo"),
            "termOfService", F(signup.gameObject, "TermOfService"), "showPassword", F(signup.gameObject, "ShowPassword"));
        signup.showPassword.onValueChanged.AddListener(b => signup.showIconClick());
        // The login view stays active while signup, forgot, the OTP dialogs and mobile login are
        // each built and then hidden.
        signup.gameObject.SetActive(false);

        var forgot = Add<ForgotView>(root);
        Set(forgot, "email", Add<InputField>(forgot.gameObject, "Email"));
        forgot.gameObject.SetActive(false);

        var otp = Go("SignupOtpView", root, typeof(Image), typeof(SignupOtpView)).GetComponent<SignupOtpView>();
        // OtpBoxes must run before the next line, because it is what assigns otpOutInputfield.
        OtpBoxes(otp.gameObject, otp);
        otp.otpOutInputfield.onValueChanged.AddListener(s => otp.onValueChanged());
        otp.gameObject.SetActive(false);

        var social = Go("ReferalCodForSocial", root, typeof(Image), typeof(ReferalCodForSocial)).GetComponent<ReferalCodForSocial>();
        // The braces make Name, Mobile and ReferalCode children of PopUp. That is why the next
        // line reaches them with "PopUp/…" paths.
        T(social.gameObject, "PopUp{Name:InputField Mobile:InputField ReferalCode:InputField}");
        // The field name "Name" is used with its capital as declared. FieldOf matches names
        // exactly.
        Set(social, "referalDialogViewPopUp", F(social.gameObject, "PopUp"), "Name", F(social.gameObject, "PopUp/Name"),
            "mobile", F(social.gameObject, "PopUp/Mobile"), "referalCode", F(social.gameObject, "PopUp/ReferalCode"));
        social.gameObject.SetActive(false);

        var socialOtp = Go("dialogotpforsocialview", root, typeof(Image), typeof(dialogotpforsocialview)).GetComponent<dialogotpforsocialview>();
        OtpBoxes(socialOtp.gameObject, socialOtp);
        socialOtp.otpOutInputfield.onValueChanged.AddListener(s => socialOtp.onValueChanged());
        socialOtp.gameObject.SetActive(false);

        // MobileLoginView is created with no children and no wired fields, only hidden.
        Add<MobileLoginView>(root).gameObject.SetActive(false);
        Popups(root);
    }

    // The six OTP digit boxes, the hidden input that feeds them, the resend button and texts.
    static void OtpBoxes(GameObject go, Component view)
    {
        T(go, "PopUp{OtpInput:InputField Boxes{B1:Text B2:Text B3:Text B4:Text B5:Text B6:Text} Message:Text Resend:Button ResendText:Text}");
        // Kids returns Boxes' direct children in creation order, B1 to B6. Conv turns that
        // GameObject array into an array of optBoxText's element type. Set uses view's runtime
        // type, so both OTP view classes need these field names.
        Set(view, "otpDialogViewPopUp", F(go, "PopUp"), "otpOutInputfield", F(go, "PopUp/OtpInput"), "message", F(go, "PopUp/Message"),
            "btnResend", F(go, "PopUp/Resend"), "resendTxt", F(go, "PopUp/ResendText"), "optBoxText", Kids(F(go, "PopUp/Boxes")));
    }

    // ---- helpers --------------------------------------------------------------------------------------------

    static GameObject Go(string name, GameObject parent, params Type[] comps)
    {
        var g = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale instead of its world
        // values.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        foreach (var t in comps) g.AddComponent(t);
        return g;
    }

    static T Add<T>(GameObject parent, string name = null) where T : Component
    {
        // Without a name, the object takes the type's simple name, so Add<MessageView>(root)
        // creates a child called "MessageView".
        return Go(name ?? typeof(T).Name, parent, typeof(T)).GetComponent<T>();
    }

    // An engine object for a project field, named after the field, under `parent` (default: the owner's object).
    static TC Mk<TC>(Component owner, string field, GameObject parent = null) where TC : Component
    {
        // The child is named after the field, so F can later find it by that name.
        var c = Add<TC>(parent ?? owner.gameObject, field);
        Set(owner, field, c);
        return c;
    }

    static GameObject[] Kids(GameObject go)
    {
        // Only direct children are returned, in sibling order; grandchildren are not included.
        return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToArray();
    }

    // The object at a path of child names under root.
    static GameObject F(GameObject root, string path)
    {
        var t = root.transform;
        // Each '/'-separated segment goes one level down. For example, "PopUp/OtpInput" first
        // finds PopUp under root, then OtpInput under PopUp.
        foreach (var n in path.Split('/'))
        {
            Transform next = null;
            // Names must match exactly. When siblings share a name, the loop stops at the first
            // one.
            for (int i = 0; i < t.childCount && next == null; i++) if (t.GetChild(i).gameObject.name == n) next = t.GetChild(i);
            // The message names the whole path, not just the segment that was missing.
            if (next == null) throw new ArgumentException("no " + path + " under " + root.name);
            t = next;
        }
        return t.gameObject;
    }

    /// <summary>
    /// This cache is filled on the first Ty call and then kept for all later scene builds.
    /// </summary>
    static Dictionary<string, Type> types;

    static Type Ty(string name)
    {
        if (types == null)
        {
            types = new Dictionary<string, Type>();
            // Distinct keeps an assembly from being scanned twice when two of these types come
            // from the same one.
            foreach (var a in new[] { typeof(GameObject).Assembly, typeof(Text).Assembly, typeof(SceneBuilder).Assembly }.Distinct())
                foreach (var t in a.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsNested))
                    types[t.Name] = t;
        }
        // An unknown name throws KeyNotFoundException. Nested and abstract types are never in the
        // table, so they cannot appear in a spec.
        return types[name];
    }

    /// <summary>Builds children from a spec: `Name[:Comp+Comp][{children}]` separated by spaces; `~` in a name is a space.</summary>
    static GameObject T(GameObject parent, string spec)
    {
        int i = 0;
        // The index is shared by reference through all recursion levels, so each nested TreeOf
        // continues where the inner one stopped.
        TreeOf(parent, spec, ref i);
        // T returns the parent rather than the new children, so a call can wrap Go(...) and still
        // yield that object for Set.
        return parent;
    }

    static void TreeOf(GameObject parent, string s, ref int i)
    {
        // last is the most recently created sibling at this level, and a '{' makes it the parent
        // of what follows. A '{' with no name before it leaves last null, so those children become
        // scene roots.
        GameObject last = null;
        while (i < s.Length)
        {
            char c = s[i];
            if (c == ' ') { i++; continue; }
            // '}' ends this level and control returns to the caller's loop. An unmatched '}' at
            // the top level therefore ends the whole spec early.
            if (c == '}') { i++; return; }
            if (c == '{') { i++; TreeOf(last, s, ref i); continue; }
            int j = i;
            while (j < s.Length && " {}".IndexOf(s[j]) < 0) j++;
            // For example, "Life1:Image" gives ["Life1", "Image"], and "A:Image+Button" gives two
            // components. Any parts after the second ':' are ignored.
            var parts = s.Substring(i, j - i).Split(':');
            i = j;
            // A token without ':' creates a child with only its Transform, as with "Tabs" or
            // "CardsContainer".
            last = Go(parts[0].Replace('~', ' '), parent, parts.Length > 1 ? parts[1].Split('+').Select(Ty).ToArray() : new Type[0]);
        }
    }

    /// <summary>Sets fields (public or private) by name: Set(obj, "a", x, "b", y). GameObjects and components are
    /// converted to the field's type; arrays of them to arrays of the field's element type.</summary>
    static void Set(object o, params object[] kv)
    {
        // Arguments are read as name/value pairs. An odd count runs past the end of kv and throws
        // on the last name.
        for (int k = 0; k < kv.Length; k += 2)
        {
            var f = FieldOf(o.GetType(), (string)kv[k]);
            f.SetValue(o, Conv(kv[k + 1], f.FieldType));
        }
    }

    static FieldInfo FieldOf(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
        {
            // DeclaredOnly is checked at each level while walking base types. This finds private
            // fields declared in base classes, and a subclass field hides a base field of the same
            // name.
            var f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new ArgumentException("no field " + name);
    }

    static object Conv(object v, Type to)
    {
        // A null value, or one already of the field's type, is stored unchanged. This is how
        // strings, components of the exact type and prefabs pass through.
        if (v == null || to.IsInstanceOfType(v)) return v;
        if (to.IsArray && v is Array src)
        {
            var a = Array.CreateInstance(to.GetElementType(), src.Length);
            // Each element is converted on its own. For example, six seat GameObjects become six
            // GameUserView references for a GameUserView[] field.
            for (int i = 0; i < src.Length; i++) a.SetValue(Conv(src.GetValue(i), to.GetElementType()), i);
            return a;
        }
        // From here on, the value must be a GameObject or Component. Anything else ends in a
        // NullReferenceException on .gameObject.
        var go = v as GameObject ?? (v as Component).gameObject;
        if (to == typeof(GameObject)) return go;
        // Transform-typed fields get the object's transform itself, not a search by GetComponent.
        if (to == typeof(Transform) || to == typeof(RectTransform)) return go.transform;
        var c = go.GetComponent(to);
        // GetComponent returns the first component of that type. When there is none, the exception
        // names both the object and the missing type.
        if (c == null) throw new ArgumentException(go.name + " has no " + to.Name);
        return c;
    }

    /// <summary>A project [Serializable] holder (Panels, PanCard, …) for owner.field: listed fields set, the other
    /// engine-typed fields get a child named after the field under `under`.</summary>
    static object Nest(Component owner, string field, GameObject under, params object[] kv)
    {
        var f = FieldOf(owner.GetType(), field);
        // The holder type needs a public parameterless constructor for Activator.CreateInstance.
        var o = Activator.CreateInstance(f.FieldType);
        Set(o, kv);
        // Only public fields still null after Set are filled. A GameObject field gets an empty
        // child named after the field under `under`, and a Component field gets a child holding
        // that component; fields of other types stay null.
        foreach (var g in f.FieldType.GetFields().Where(g => g.GetValue(o) == null))
            if (g.FieldType == typeof(GameObject)) g.SetValue(o, Go(g.Name, under));
            else if (typeof(Component).IsAssignableFrom(g.FieldType)) g.SetValue(o, Go(g.Name, under, g.FieldType).GetComponent(g.FieldType));
        // The holder is assigned to the owner only after it is complete. For example, tabs.panels
        // and its panel objects already exist when TournaWindow reads them next.
        f.SetValue(owner, o);
        return o;
    }
}
