/*
 * A BaseFormMan with no behaviour of its own beyond its name and title.
 */
using CommonLib.Control;

namespace DllHealthCheckMan
{
    public class HealthCheckMan : BaseFormMan
    {
        public HealthCheckMan()
        {
            this.Name = "HealthCheckMan";
            this.Text = "Health Check";
        }
    }
}
