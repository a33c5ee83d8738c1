// Stand-in for a person at the device: the player's commands (screen, set, click, call, key, wait, quit) on the running game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Commands
    {
        /// <summary>How `wait` lets time pass (the host runs real-time frames; tests default to the engine clock).</summary>
        public static Action<float> Wait = s => Engine.Run(s);
        public static bool Quit;

        /// <summary>Runs one command line; returns its output ending with "> ok" or "> error: …".</summary>
        public static string Execute(string line)
        {
            var sb = new StringBuilder();
            try
            {
                var a = Split(line);
                if (a.Count == 0) return "> ok";
                switch (a[0])
                {
                    case "screen":
                        if (a.Count > 1) Screen(sb, Obj(a[1]), 0);
                        else foreach (var r in Engine.Roots()) if (r.activeSelf) Screen(sb, r, 0);
                        break;
                    case "set": Set(Obj(a[1]), string.Join(" ", a.Skip(2))); break;
                    case "click":
                        var b = Obj(a[1]).GetComponent<Button>();
                        if (b == null) throw new Exception("no Button at " + a[1]);
                        if (!b.gameObject.activeInHierarchy || !b.interactable) throw new Exception(a[1] + " is inactive or disabled");
                        b.onClick.Invoke();
                        break;
                    case "call":
                        var r2 = Call(Obj(a[1]), a[2], a.Skip(3).ToArray());
                        if (r2 != null) sb.AppendLine("= " + r2);
                        break;
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Engine.Tick(0.02f); break;
                    case "wait": Wait(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
                    case "quit": Quit = true; break;
                    default: throw new Exception("unknown command " + a[0]);
                }
                return sb + "> ok";
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                var at = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(m => m != null && m.DeclaringType?.Namespace != "Player");
                return sb + "> error: " + e.GetType().Name + ": " + e.Message.Replace("\n", " ") + (at != null ? " (at " + at.DeclaringType?.Name + "." + at.Name + ")" : "");
            }
        }

        static GameObject Obj(string path)
        {
            return Engine.Find(path) ?? throw new Exception("no object " + path);
        }

        // Words separated by spaces; "double quotes" keep spaces.
        static List<string> Split(string line)
        {
            var r = new List<string>();
            var cur = new StringBuilder();
            bool q = false, any = false;
            foreach (var c in line.Trim())
            {
                if (c == '"') { q = !q; any = true; }
                else if (c == ' ' && !q) { if (any) r.Add(cur.ToString()); cur.Clear(); any = false; }
                else { cur.Append(c); any = true; }
            }
            if (any) r.Add(cur.ToString());
            return r;
        }

        static void Screen(StringBuilder sb, GameObject g, int depth)
        {
            var parts = new List<string>();
            foreach (var c in g.GetComponents<Component>())
            {
                if (c is InputField f) parts.Add("input=" + Short(f.text));
                else if (c is Text t) { if (t.text != "") parts.Add(Short(t.text)); }
                else if (c is Toggle tg) parts.Add(tg.isOn ? "[on]" : "[off]");
                else if (c is Dropdown d) parts.Add("value=" + d.value + (d.value >= 0 && d.value < d.options.Count ? " " + Short(d.options[d.value].text) : ""));
                else if (c is Slider s) parts.Add("value=" + s.value.ToString(CultureInfo.InvariantCulture));
                else if (c is Button) parts.Add("[button]");
                if (c is Selectable sel && !sel.interactable) parts.Add("[disabled]");
                if (c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly) parts.Add("<" + c.GetType().Name + ">");
            }
            if (!g.activeInHierarchy) parts.Add("[inactive]");
            sb.Append(' ', depth * 2).Append(g.name);
            if (parts.Count > 0) sb.Append("  ").Append(string.Join(" ", parts));
            sb.AppendLine();
            for (int i = 0; i < g.transform.childCount; i++)
            {
                var ch = g.transform.GetChild(i).gameObject;
                if (ch.activeSelf) Screen(sb, ch, depth + 1);
            }
        }

        static string Short(string s)
        {
            s = s.Replace("\n", "\\n");
            return "\"" + (s.Length > 40 ? s.Substring(0, 40) + "…" : s) + "\"";
        }

        static void Set(GameObject g, string v)
        {
            var f = g.GetComponents<InputField>().FirstOrDefault();
            if (f != null) { f.text = v; return; }
            var t = g.GetComponents<Toggle>().FirstOrDefault();
            if (t != null) { t.isOn = v == "on" || v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase); return; }
            var d = g.GetComponents<Dropdown>().FirstOrDefault();
            if (d != null)
            {
                int i = d.options.FindIndex(o => o.text == v);
                d.value = i >= 0 ? i : int.Parse(v);
                return;
            }
            var s = g.GetComponents<Slider>().FirstOrDefault();
            if (s != null) { s.value = float.Parse(v, CultureInfo.InvariantCulture); return; }
            throw new Exception(g.name + " has no InputField, Toggle, Dropdown or Slider");
        }

        // A public method (instance or static) of a component by type name (or of the GameObject itself, e.g. GameObject.SetActive), string arguments converted to its parameters.
        static object Call(GameObject g, string what, string[] args)
        {
            int dot = what.LastIndexOf('.');
            if (dot < 0) throw new Exception("use <Component>.<method>");
            string type = what.Substring(0, dot), name = what.Substring(dot + 1);
            var comp = type == "GameObject" ? g : (object)g.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type)
                ?? throw new Exception("no " + type + " on " + g.name);
            var m = comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length)
                .OrderBy(x => x.GetParameters().Length).FirstOrDefault() ?? throw new Exception("no public " + name + " taking " + args.Length + " argument(s)");
            var ps = m.GetParameters();
            var values = ps.Select((p, i) => i < args.Length ? Arg(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            return m.Invoke(m.IsStatic ? null : comp, values);
        }

        static object Arg(string s, Type t)
        {
            if (s == "null" && !t.IsValueType) return null;
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                var go = Obj(s);
                return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
            }
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
    }
}
