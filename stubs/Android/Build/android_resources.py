#!/usr/bin/env python3
"""Stand-in for the resource step of Xamarin.Android's build (not available here): Debian's aapt
compiles the project's Resources/ folder against its AndroidManifest.xml, and the ids of the R class
it makes are written as the C# Resource class (Resource.Layout.Tabbar ...), keeping the case of
the file and value names as Xamarin does.

usage: android_resources.py PROJECT_DIR MANIFEST NAMESPACE OUT_FILE
"""
import os, re, shutil, subprocess, sys, tempfile

project, manifest, namespace, out = sys.argv[1:5]
res = os.path.join(project, "Resources")
names = {}  # lower-case name -> name as written
work = tempfile.mkdtemp()
try:
    for folder in sorted(os.listdir(res)):
        for file in sorted(os.listdir(os.path.join(res, folder))):
            name, ext = os.path.splitext(file)
            names[name.lower()] = name
            os.makedirs(os.path.join(work, "res", folder), exist_ok=True)
            shutil.copy(os.path.join(res, folder, file), os.path.join(work, "res", folder, name.lower() + ext))
            if folder.startswith("values"):
                for value in re.findall(r'name="([^"]+)"', open(os.path.join(res, folder, file)).read()):
                    names[value.lower().replace(".", "_")] = value.replace(".", "_")
    gen = os.path.join(work, "gen")
    os.makedirs(gen)
    subprocess.run(["aapt", "package", "-f", "-m", "-J", gen, "-M", os.path.join(project, manifest), "-S", os.path.join(work, "res")], check=True)
    java = next(os.path.join(d, f) for d, _, fs in os.walk(gen) for f in fs if f == "R.java")
    classes = re.findall(r"public static final class (\w+) \{(.*?)\n    \}", open(java).read(), re.S)
    lines = ["// Made by stubs/Android/Build/android_resources.py from Resources/ with aapt.",
             "namespace " + namespace, "{", "    public partial class Resource", "    {"]
    for kind, body in classes:
        fields = re.findall(r"public static final int (\w+)=(0x[0-9a-f]+);", body)
        if not fields:
            continue
        lines += ["        public partial class " + kind[0].upper() + kind[1:], "        {"]
        lines += [f"            public const int {names.get(n, n)} = {v};" for n, v in fields]
        lines += ["        }"]
    lines += ["    }", "}", ""]
    os.makedirs(os.path.dirname(out), exist_ok=True)
    text = "\n".join(lines)
    if not os.path.exists(out) or open(out).read() != text:
        open(out, "w").write(text)
finally:
    shutil.rmtree(work)
