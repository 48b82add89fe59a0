/*
 * Plain holder for a username and password pair.
 */
using UnityEngine;

public class User
{
    public string username;
    public string password;

    public User() { }
}
