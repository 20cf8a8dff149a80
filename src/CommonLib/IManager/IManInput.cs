using CommonLib.Control;

namespace CommonLib.IManager
{
    public delegate BaseFormMan Dele_CreateViewMan(MAN_TYPE nManType);
    public delegate void Dele_updateMousetick();
    public delegate void Dele_Close();
    public delegate void Dele_Request(ref RequestObj req);

    /// <summary>
    /// A one-way channel between two managers: what the sender passes to Request reaches the
    /// manager that accepted the channel (BaseFormMan.AcceptInput).
    /// </summary>
    public interface IManInput
    {
        void Connect(Dele_Request receiver);
        void Request(ref RequestObj req);
    }

    public class ManInput : IManInput
    {
        private Dele_Request m_Receiver = null;

        public void Connect(Dele_Request receiver)
        {
            m_Receiver = receiver;
        }

        public void Request(ref RequestObj req)
        {
            if (m_Receiver != null) m_Receiver(ref req);
        }
    }
}
