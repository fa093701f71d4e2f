using System;

namespace Telbeno.Zalsatia.ExceptionHandler
{
    // thrown by the add-in's panes when the user's sign-in is refused
    public class TelbenoAuthenticationException : Exception
    {
    }

    // thrown by the add-in's panes when the job submission server fails
    public class JobSubmissionServerException : Exception
    {
    }
}
