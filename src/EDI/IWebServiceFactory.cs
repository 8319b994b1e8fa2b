/*
 * Generic factory for reference types, with or without an explicit url string.
 */
using System.ServiceModel;

namespace Implementationen.EDI
{
  public interface IWebServiceFactory
  {
    T CreateService<T>() where T : class;
    T CreateService<T>(string url) where T : class;
  }
}
