# Stand-in for the entry of the Python program the launcher starts: prints its working folder,
# then each argument it was given, one a line.
import os
import sys

print(os.getcwd())
for argument in sys.argv[1:]:
    print(argument)
