/*
 * Defines two serializable exceptions, one for a product key that does not exist and one for a
 * server-side failure, each keeping its own message that Message returns.
 */
using System;

namespace SelnoRia.Activation
{
 [Serializable()]
 public class InvalidProductKeyException : Exception
 {
  private const string DEFAULT_MESSAGE = "Invalid ProductKey (not exists in DB).";

  /// <summary>
  /// Message returns this field, so the parameterless constructor reports DEFAULT_MESSAGE even
  /// though the base message is left unset.
  /// </summary>
  private string m_message = "";
        
  public InvalidProductKeyException() 
  {
   m_message = DEFAULT_MESSAGE;
  }

  public InvalidProductKeyException(string message) : base(message) 
  {
   m_message = message;
  }

  public override string Message
  {
   get
   {
    return m_message;
   }
  }
 }

 [Serializable()]
 public class ActivationServerException : Exception
 {
  private const string DEFAULT_MESSAGE = "System server error.";

  private string m_message = "";
        
  public ActivationServerException() 
  {
   m_message = DEFAULT_MESSAGE;
  }

  public ActivationServerException(string message) : base(message) 
  {
   m_message = message;
  }

  public override string Message
  {
   get
   {
    return m_message;
   }
  }
 }
}
