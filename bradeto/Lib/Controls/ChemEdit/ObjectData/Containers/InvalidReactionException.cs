/*
 * Reaction validation error that carries a short lookup key, such as INVRXN or MORETHANONERXN,
 * next to its readable message text.
 */
using System;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData.Containers
{
  class InvalidReactionException : System.Exception
  {
    internal InvalidReactionException (string MessageKey, string MessageText)
    : base (MessageText)
    {
      _MessageKey = MessageKey;
    }

    internal string MessageKey
    {
      get
      {
        return _MessageKey;
      }
    }

    private string _MessageKey = string.Empty;

  }
}
