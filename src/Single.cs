/*
 * Lazily creates one shared T for each closed generic type on the first read of Instance. Inside
 * the lock it checks for null again, so a thread that waited on the lock reuses the instance
 * another thread made.
 */
using UnityEngine;

public class Single<T> where T :class , new()
{
     private static T m_instance;

     private static readonly object m_lock = new object();
     public static T Instance
     {
          get
          {
               if (m_instance == null)
               {
                    lock (m_lock)
                    {
                         if (m_instance == null)
                         {
                              m_instance = new T();
                         }
                    }
               }
               return m_instance;
          }
     }
}
