/*
 * Keeps a table of named chat commands, each with an access level, a handler and an allowed
 * argument count, and runs a typed command line against it. RunCommand first asks the service
 * layer for the caller's ClanFlags, and only inside that asynchronous answer does it split the
 * line, look up the command, check its access and invoke it. All output, including command lists
 * and errors, goes through the chat presenter's ShowError. A built-in command that lists every
 * command the caller may use is registered in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class CommandRouter
{
    /// <summary>
    /// Lookups ignore case, and Register also lowercases names, so two names that differ only in
    /// case collide.
    /// </summary>
    readonly Dictionary<string, RegisteredCommand> _commands = new Dictionary<string, RegisteredCommand>(StringComparer.OrdinalIgnoreCase);

    public CommandRouter()
    {
        // Built-in list command: open to Everyone and accepting from 0 to int.MaxValue arguments,
        // so any argument count passes the check.
        Register(StringLookup.Lookup(1458746062), RegisteredCommand.CommandAccess.Everyone,
            StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745915)), ListCommands, 0, int.MaxValue);
    }

    [Inject] internal SocialChatPresenter Output { private get; set; }
    [Inject] public IServiceRequestFactory RequestFactory { private get; set; }

    /// <summary>
    /// Splits at the first match of the looked-up separator, e.g. with a single space as separator
    /// "kick bob now" gives "kick" and "bob now"; with no match the whole text is the first token
    /// and the rest is empty.
    /// </summary>
    public static void SplitFirstToken(string text, out string first, out string rest)
    {
        int index = text.IndexOf(StringLookup.Lookup(1458735671), StringComparison.Ordinal);
        if (index != -1)
        {
            first = text.Substring(0, index);
            rest = text.Substring(index + StringLookup.Lookup(1458735671).Length);
        }
        else
        {
            first = text;
            rest = string.Empty;
        }
    }

    public void RunCommand(string commandText)
    {
        // The command runs only once the permission answer arrives, so RunCommand returns before
        // it executes; empty text, an unknown name or a disallowed command all produce the same
        // generic error.
        RequestPermissions(flags =>
        {
            if (!TryRunCommand(commandText, flags))
                Output.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458746086)));
        });
    }

    public void Register(string name, RegisteredCommand.CommandAccess access, string description, Func<string, bool> handler, int minArguments, int maxArguments)
    {
        // Registering an existing name makes Dictionary.Add throw ArgumentException; the
        // description is what RegisteredCommand stores in its Name field.
        name = name.ToLower();
        RegisteredCommand command = new RegisteredCommand(access, handler, description, minArguments, maxArguments);
        _commands.Add(name, command);
    }

    public void Unregister(string name)
    {
        // No lowercasing is needed here because the dictionary's comparer already ignores case.
        if (_commands.ContainsKey(name))
            _commands.Remove(name);
        else
            Utility.Console.LogWarning(string.Format(StringLookup.Lookup(1458745891), name));
    }

    internal void Print(string message)
    {
        Output.ShowError(message);
    }

    bool ListCommands(string arguments)
    {
        // Returns true straight away; the list itself is printed later, once the permission answer
        // arrives.
        RequestPermissions(PrintCommandList);
        return true;
    }

    bool TryRunCommand(string commandLine, ClanFlags flags)
    {
        if (string.IsNullOrEmpty(commandLine))
            return false;

        string commandName;
        string arguments;
        SplitFirstToken(commandLine, out commandName, out arguments);
        commandName = commandName.ToLower();

        RegisteredCommand command;
        if (_commands.TryGetValue(commandName, out command))
        {
            // A command the caller may not use returns false, the same result as an unknown name,
            // so both show the generic error.
            if (command.IsAllowedFor(flags))
            {
                // A failed invocation, such as a wrong argument count, shows its own message and
                // still returns true, which keeps RunCommand from adding the generic error.
                if (!command.Invoke2(arguments))
                    Output.ShowError(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745968)) + StringLookup.Lookup(1458735671) + command.Name);
                return true;
            }
            return false;
        }
        return false;
    }

    void RequestPermissions(Action<ClanFlags> onComplete)
    {
        ServiceRequest request = RequestFactory.Create<ServiceRequest>();
        // The answer passes the received ClanFlags to onComplete, with ErrorReporter.pdf given as
        // the answer's second handler.
        request.SetAnswer(new ServiceAnswer<ClanFlags>(onComplete, ErrorReporter.pdf)).Execute();
    }

    void PrintCommandList(ClanFlags flags)
    {
        // Starts with a header line, then appends each permitted name followed by the looked-up
        // suffix, in dictionary enumeration order.
        StringBuilder builder = new StringBuilder(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745958)));
        builder.Append('\n');
        foreach (KeyValuePair<string, RegisteredCommand> entry in _commands)
        {
            if (entry.Value.IsAllowedFor(flags))
            {
                builder.Append(entry.Key);
                builder.Append(StringLookup.Lookup(1458734241));
            }
        }
        Output.ShowError(builder.ToString());
    }

    /// <summary>
    /// Keeps the handler as a weak reference to its target plus its MethodInfo, so the table alone
    /// does not keep the handler's object alive.
    /// </summary>
    internal struct RegisteredCommand
    {
        public readonly string Name;
        readonly CommandAccess _access;
        readonly WeakReference _target;
        readonly MethodInfo _method;
        readonly int _minArguments;
        readonly int _maxArguments;

        public RegisteredCommand(CommandAccess access, Func<string, bool> handler, string name, int minArguments, int maxArguments)
        {
            _access = access;
            _target = new WeakReference(handler.Target);
            _method = handler.Method;
            Name = name;
            _minArguments = minArguments;
            _maxArguments = maxArguments;
        }

        public bool IsAllowedFor(ClanFlags flags)
        {
            // Each flag opens its own tier and every tier below it: IsVisible allows all levels,
            // IsLocked allows Admin and Moderator, and IsEnabled allows only Moderator; Everyone
            // always passes.
            switch (_access)
            {
                case CommandAccess.Moderator:
                    return flags.IsEnabled || flags.IsLocked || flags.IsVisible;
                case CommandAccess.Admin:
                    return flags.IsLocked || flags.IsVisible;
                case CommandAccess.Developer:
                    return flags.IsVisible;
                default:
                    return true;
            }
        }

        public bool Invoke2(string arguments)
        {
            if (!HasValidArgumentCount(arguments))
                return false;

            object target = _target.Target;
            return (bool)_method.Invoke(target, new object[] { arguments });
        }

        bool HasValidArgumentCount(string arguments)
        {
            // Blank text counts as zero arguments; otherwise the count is the number of pieces
            // after splitting on single spaces, so "bob now" is 2 while "bob  now" (two spaces) is
            // 3. The range check includes both bounds.
            int count = StringExtensions.IsBlank(arguments) ? 0 : arguments.Split(' ').Length;
            return count >= _minArguments && count <= _maxArguments;
        }

        public enum CommandAccess
        {
            Developer,
            Admin,
            Moderator,
            Everyone
        }
    }
}
