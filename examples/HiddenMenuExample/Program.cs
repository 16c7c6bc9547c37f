// Hosts the hidden menu in a console: builds the container as the app does, then reads lines from
// standard input and acts on them as a view acts through its bindings. See README.md for the lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;
using Autofac;
using DeepL.ViewModels.HiddenMenu;
using HiddenMenuExample;
using Sentry;

// The only argument is the folder holding host.json.
var host = ExampleHost.Load(args[0]);
var builder = new ContainerBuilder();
builder.RegisterModule<HiddenMenuModule>();
// Every interface the host implements resolves to this one instance.
builder.RegisterInstance(host).AsImplementedInterfaces();
// The module's view models take a CompositeDisposable, and the host does not provide one.
builder.RegisterInstance(new CompositeDisposable());
using var container = builder.Build();
// Error reporting starts only when host.json names a DSN; a using with null is allowed and
// disposes nothing.
using var sentry = string.IsNullOrEmpty(host.SentryDSN) ? null : SentrySdk.Init(host.SentryDSN);

// Runs before the menu is resolved, so any version dialog prints first.
container.Resolve<ISettingsVersionChecker>().CheckVersionAndShowDialog(host.Version);
var devOutput = container.Resolve<IDevOutputViewModel>();
var menu = container.Resolve<IHiddenMenuViewModel>();
// The first segment of every PATH must name one of these roots.
var roots = new Dictionary<string, object> { ["Menu"] = menu, ["DevOutput"] = devOutput, ["Host"] = host };

while (!host.IsShutDown)
{
    // Polls every 10 ms until overrides have loaded, so the next command does not act on a
    // half-filled list.
    while (menu.IsLoadingExperimentOverrides)
    {
        Thread.Sleep(10);
    }

    // A null line means standard input has ended.
    var line = Console.ReadLine()?.Trim();
    if (line == null || line == "exit")
    {
        break;
    }

    try
    {
        Run(line);
    }
    catch (Exception e)
    {
        // Reflection calls wrap thrown exceptions in TargetInvocationException; one level is
        // unwrapped to show the real message.
        Console.WriteLine($"error: {(e as TargetInvocationException)?.InnerException?.Message ?? e.Message}");
    }
}

// PATH prints, PATH = VALUE sets, PATH [PARAMETER] executes a command or calls a method.
void Run(string line)
{
    // The first '=' splits the line, so a path cannot contain '=' but a value can; an '=' at the
    // start is not taken as an assignment.
    var assignment = line.IndexOf('=');
    if (assignment > 0)
    {
        var (target, property) = Member(line[..assignment].Trim());
        var text = line[(assignment + 1)..].Trim();
        property.SetValue(target, Convert(text, property.PropertyType));
        return;
    }

    var space = line.IndexOf(' ');
    var path = space < 0 ? line : line[..space];
    var parameter = space < 0 ? null : line[(space + 1)..].Trim();
    var dot = path.LastIndexOf('.');
    // A path with no dot is a bare root, which has no parent to look up a method on.
    var parent = dot < 0 ? null : Evaluate(path[..dot]);
    // Only public methods are found by name here; a name that is not a method falls through to the
    // property path below.
    var method = parent?.GetType().GetMethod(path[(dot + 1)..]);
    if (method != null)
    {
        var parameterTypes = method.GetParameters().Select(p => p.ParameterType);
        // Every parameter of the method is converted from the same text.
        Print(method.Invoke(parent, parameterTypes.Select(type => Convert(parameter, type)).ToArray()));
    }
    else
    {
        var value = Evaluate(path);
        if (value is ICommand command)
        {
            var type = command.GetType();
            // Only a generic command gets a typed parameter, converted to its first type argument;
            // any other command is given null.
            command.Execute(type.IsGenericType && parameter != null ? Convert(parameter, type.GetGenericArguments()[0]) : null);
        }
        else
        {
            Print(value);
        }
    }
}

// Text becomes the type through its converter; for a type with no converter from text it is a PATH.
object Convert(string text, Type type)
{
    var converter = TypeDescriptor.GetConverter(type);
    // The literal text null gives null for any type; strings, numbers, enums and the like use
    // their converter, and anything else is read as a PATH.
    return text == "null" ? null
        : converter.CanConvertFrom(typeof(string)) ? converter.ConvertFromInvariantString(text)
        : Evaluate(text);
}

(object Target, PropertyInfo Property) Member(string path)
{
    var dot = path.LastIndexOf('.');
    var target = Evaluate(path[..dot]);
    return (target, target.GetType().GetProperty(path[(dot + 1)..]) ?? throw new ArgumentException($"{path} is not a property."));
}

object Evaluate(string path)
{
    object value = null;
    var segments = path.Split('.');
    for (var i = 0; i < segments.Length; i++)
    {
        // A segment is a name with an optional index, as in Menu.Environments[1].FilePath.
        var match = Regex.Match(segments[i], @"^(\w+)(?:\[(\d+)\])?$");
        var name = match.Success ? match.Groups[1].Value : throw new ArgumentException($"'{segments[i]}' is not a name.");
        value = i == 0
            ? roots.TryGetValue(name, out var root) ? root : throw new ArgumentException($"Unknown root '{name}'.")
            : value == null ? throw new ArgumentException($"'{segments[i - 1]}' is null.")
            : (value.GetType().GetProperty(name) ?? throw new ArgumentException($"'{name}' is not a property.")).GetValue(value);
        if (match.Groups[2].Success)
        {
            // The index counts from 0 through any enumerable, and an index past the end throws.
            value = ((IEnumerable)value).Cast<object>().ElementAt(int.Parse(match.Groups[2].Value));
        }
    }

    return value;
}

// Values printed as they are rather than by their properties; string is tested here before Print
// checks IEnumerable, so text is never split into characters.
bool IsPlain(object value) => value is null or string or IFormattable or CultureInfo or bool;

// Indexers are skipped because GetValue needs index arguments for them.
string Describe(object value, string separator = ", ") => IsPlain(value) ? $"{value}"
    : string.Join(separator, value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => $"{p.Name} = {p.GetValue(value)}"));

void Print(object value)
{
    if (IsPlain(value))
    {
        Console.WriteLine(value);
    }
    else if (value is IEnumerable items)
    {
        var index = 0;
        foreach (var item in items)
        {
            Console.WriteLine($"[{index++}] {Describe(item)}");
        }
    }
    else
    {
        Console.WriteLine(Describe(value, Environment.NewLine));
    }
}
