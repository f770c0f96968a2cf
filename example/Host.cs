// The start: does Unity's part for one run. It loads a stage's blank scene, passes the typed taps and
// animation events to the scene's components, lets time pass, and prints what the player would see.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Host
{
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
    }

    public GameManager Manager { get; private set; }

    public void Load(int stage)
    {
        LoadScene("Stage" + stage.ToString("00"));
    }

    void LoadScene(string scene)
    {
        Manager = (GameManager)Player.Load(typeof(GameManager).Assembly.GetType("Manager" + scene.Substring("Stage".Length)));
        output.WriteLine("loaded " + scene);
        // Start's first steps run over a few frames before the opening text shows.
        Player.Step(0.1f);
        output.WriteLine(State());
    }

    /// <summary>
    /// Runs one typed line: `wait S`, `Method [arg]` on the manager, or `Type.Method [arg]` on the scene's
    /// component of that type. Returns false once the run has reached an ending.
    /// </summary>
    public bool Run(string line)
    {
        int hash = line.IndexOf('#');
        var words = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : null;
        try
        {
            if (words[0] == "wait") Player.Step(float.Parse(arg, CultureInfo.InvariantCulture));
            else Call(words[0], arg);
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.GetBaseException().Message);
        }
        if (words[0] != "wait" && SceneManager.requested == null) Player.Frame();
        string scene = SceneManager.requested;
        if (scene == "NormalEnd" || scene == "TrueEnd")
        {
            output.WriteLine(scene);
            return false;
        }
        if (scene != null) LoadScene(scene);
        else output.WriteLine(State());
        return true;
    }

    void Call(string command, string arg)
    {
        object target = Manager;
        string name = command;
        int dot = command.IndexOf('.');
        if (dot >= 0)
        {
            string type = command.Substring(0, dot);
            target = Player.Components.FirstOrDefault(c => c.GetType().Name == type) ?? throw new ArgumentException("no " + type + " in the scene");
            name = command.Substring(dot + 1);
        }
        var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == name) ?? throw new ArgumentException("no method " + command);
        var parameters = method.GetParameters();
        var values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            if (i == 0 && arg != null) values[i] = Convert(arg, parameters[i].ParameterType);
            else if (parameters[i].IsOptional) values[i] = parameters[i].DefaultValue;
            else throw new ArgumentException(command + " takes an argument");
        }
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
    }

    static object Convert(string arg, Type type)
    {
        // A Component argument, such as the collider a trigger reports, becomes a new object of that name.
        if (typeof(Component).IsAssignableFrom(type)) return new GameObject(arg).AddComponent(type);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    public string State()
    {
        var bottom = Manager.ui.tool.bottom;
        string text = bottom.obj.activeSelf ? bottom.text_frame.GetComponent<UILabel>().text : "";
        string up = Manager.up_screen.now_up == "" ? "-" : Manager.up_screen.now_up;
        return $"up: {up} | text: {text} | items: {string.Join(" ", Manager.item.item_state)} | sounds: {string.Join(" ", AudioController.playing)}";
    }
}
