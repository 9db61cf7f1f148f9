/*
 * Serializable plain record of a role's id, career, level, name and star.
 */
using System;

[Serializable]
public class RoleVo
{
    public int RoleId;
    public int Career;
    public int Level;
    public string RoleName;
    public int Star;
}
