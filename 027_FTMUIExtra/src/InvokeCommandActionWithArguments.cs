/*
 * Lets a XAML trigger run an ICommand when its event fires, optionally handing the event argument
 * to the command. On each Invoke the command is resolved first: the bound Command if set,
 * otherwise a public ICommand property of the attached element whose name equals CommandName. A
 * parameter is then chosen, and the command runs only if CanExecute agrees.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Reflection;

namespace FTM.UI.Extra
{
  public class InvokeCommandActionWithArguments : TriggerAction<DependencyObject>
  {
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandActionWithArguments), null);
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandActionWithArguments), null);

    private string _commandName;
    public string CommandName
    {
      get
      {
        // CommandName is a plain field rather than a dependency property, so the Freezable read
        // and write checks are called by hand; WritePostscript signals the change.
        ReadPreamble();
        return _commandName;
      }

      set
      {
        // The comparison goes through the getter, so assigning an unchanged value skips the write
        // checks and signals no change.
        if (CommandName != value)
        {
          WritePreamble();
          _commandName = value;
          WritePostscript();
        }
      }
    }


    public bool PassEventArgsToCommand { get; set; }

    public ICommand Command
    {
      get
      {
        return (ICommand)GetValue(CommandProperty);
      }
      set
      {
        SetValue(CommandProperty, value);
      }
    }


    public object CommandParameter
    {
      get
      {
        return GetValue(CommandParameterProperty);
      }
      set
      {
        SetValue(CommandParameterProperty, value);
      }
    }


    protected override void Invoke(object parameter)
    {
      if (AssociatedObject != null)
      {
        ICommand resolvedCommand = this.ResolveCommand();
        object commandParameter = CommandParameter;
        // An explicit CommandParameter always wins; the event argument is passed only when no
        // parameter is set and PassEventArgsToCommand is true.
        if (commandParameter == null && PassEventArgsToCommand)
        {
          commandParameter = parameter;
        }
        if (resolvedCommand != null && resolvedCommand.CanExecute(commandParameter))
        {
          resolvedCommand.Execute(commandParameter);
        }
      }
    }
    private ICommand ResolveCommand()
    {
      ICommand command = null;
      if (Command != null)
      {
        command = Command;
      }
      else if (AssociatedObject != null)
      {
        PropertyInfo[] properties = AssociatedObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (PropertyInfo info in properties)
        {
          // The ordinal match is case sensitive; a null or unmatched CommandName leaves command
          // null, so Invoke does nothing.
          if (typeof(ICommand).IsAssignableFrom(info.PropertyType) && string.Equals(info.Name, CommandName, StringComparison.Ordinal))
          {
            command = (ICommand)info.GetValue(AssociatedObject, null);
          }
        }
      }
      return command;
    }
  }
}
