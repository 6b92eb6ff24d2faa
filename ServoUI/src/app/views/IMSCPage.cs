/*
 * Declares the interface MSC pages implement, each call taking an untyped info object, and the
 * MscResponse codes, 0 to 8, that pages send with a string through the callback.
 */
using System;

namespace ServoUI.app.views {
	enum PARAM_PARSE_STATE { PARAM_PARSE_START, PARAM_PARSE_FOUND, PARAM_PARSE_PARSING, PARAM_PARSE_NOT_FOUND, PARAM_PARSE_END }

	internal interface IMSCPage {
		void Initialize(object info);
		bool Finalize(object info);
		void Refresh(object info);
        void SetCallback(Action<MscResponse, string> callback);
        void RefreshLanguage();
        void SetReadOnly(bool isReadOnly);
        void ParseResult(object info, string option);
	}

	public enum MscResponse : int { EMPTY, LOADING, LOADED, WRITING, WRITE_FAIL, INPUT_ERROR, REFRESH, NO_DATA_CHANGED, DONE }
}
