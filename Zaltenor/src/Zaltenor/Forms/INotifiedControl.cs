namespace Zaltenor.Forms
{
    /// <summary>
    /// Marks a control that its host tells of the user's commands (accept, reject, deploy, help);
    /// its notifications, such as ScheduleEditor.EnableChanged, name it as their sender.
    /// </summary>
    public interface INotifiedControl
    {
    }
}
