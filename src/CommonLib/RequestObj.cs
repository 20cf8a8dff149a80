/*
 * A request is its type plus untyped data; REQ_SHOW_VIEWER carries ShowViewer items, each naming
 * one viewer to open or close.
 */
using System.Collections.Generic;

namespace CommonLib
{
    public class RequestObj
    {
        public REQ_TYPE m_nReqType;
        public List<object> m_lstData = new List<object>();

        public RequestObj(REQ_TYPE nReqType)
        {
            m_nReqType = nReqType;
        }
    }

    public class ShowViewer
    {
        public MAN_TYPE m_nManType;
        public bool m_bShow;
    }
}
